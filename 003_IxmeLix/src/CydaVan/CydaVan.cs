using System;
using System.Runtime.InteropServices;

namespace CydaVan
{
    /// <summary>
    /// All values fit in one byte.
    /// </summary>
    public enum QuasaliaBtlMessageType
    {
        Null = 0,
        Configure = 1,
        Playbook = 2,
        Deprovision = 3,
        Reconcile = 4,
        DeviceToken = 5,
        CustomPayload = 255
    }

    /// <summary>
    /// Every value fits in a byte, as SecMsgStruct.Type does. OfflineLock is 151, off the
    /// step-of-15 sequence, so a new value must not reuse it.
    /// </summary>
    public enum QuasaliaMessageType
    {
        Reserved = 0,
        Activate = 30,
        Deactivate = 45,
        Refurbish = 60,
        Update = 75,
        Null = 90,
        FactoryActivate = 105,
        Extended = 120,
        Launch = 135,
        Lock = 150,
        ExtendedCommon = 165,
        Unlock = 180,
        Authenticate = 195,
        UefiVariable = 210,
        AuthBlobUpdate = 225,
        RevokeAuthKey = 240,
        OfflineLock = 151
    }

    /// <summary>
    /// Pack = 1 leaves no padding: five uints, four bytes... in total 32 bytes. Field order and
    /// types fix the layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AuthBlobStruct
    {
        public uint PlatformId;
        public uint ServerId;
        public uint CreationTime;
        public uint ExpirationTime;
        public uint CryptoMechanism;
        public byte MaxBootCount;
        public byte CapabilitiesFlags;
        public ushort ApiVersion;
        public byte RevokedKeysCnt;
        public byte RedirectIp4AddrCnt;
        public byte RedirectIp6AddrCnt;
        public byte RedirectUrlCnt;
        public uint AuthKeyDataSize;
    }

    /// <summary>
    /// Values fall into groups by high byte: 0x00, 0x01, 0x02, 0x04, 0x07, 0x08, 0x80 and 0x90.
    /// Each value must stay unique.
    /// </summary>
    public enum InfoType
    {
        Reserved = 0,
        UnlockHash = 1,
        ConfigFlags = 2,
        LockMessage = 3,
        Attempts = 4,
        Timeout = 5,
        MaxAttempts = 6,
        LockScreenBitmap = 7,
        OfflineLockCode = 8,
        WrapLockMessage = 9,
        WrapUnlockMessage = 10,
        UnlockPbKdf2Digest = 11,
        UnlockSalt = 12,
        UnlockIterations = 13,
        LockEnteredPasscode = 257,
        LockAttempts = 258,
        LockReboots = 259,
        DevicePath = 513,
        Eraser = 514,
        UserHddPassword = 515,
        MasterHddPassword = 516,
        IoRequest = 517,
        IoBuffer = 518,
        DriveInfo = 576,
        SecureWipeResult = 577,
        ReadResult = 578,
        RedirectData = 1025,
        RpcnetpBinary = 1026,
        DeviceEsn = 1027,
        RevokeKeyList = 1028,
        RpcnetpSignature = 1029,
        RpcnetpSection = 1030,
        Capabilities = 32769,
        RedirectCrc = 32770,
        SecMsgStatus = 32771,
        UnlockProviders = 32772,
        UnlockStatus = 32773,
        AfterDxeStatus = 32774,
        RpcnetpSha256 = 32775,
        GetVariable = 32784,
        QueryVariableInfo = 32785,
        EnumVariables = 32786,
        ReadVariables = 32787,
        UefiVarMsgStatus = 32788,
        FvInfo = 32789,
        BtlFwnetServer = 1793,
        BtlLoadedImage = 1794,
        BtlPlaybookActionUid = 1795,
        BtlAuthCode = 1796,
        BtlEncryptSymmBlob = 1797,
        BtlEncryptAsymmBlob = 1798,
        BtlAuthTimestamp = 1799,
        BtlNetworkLock = 1800,
        BtlRescueKey = 1801,
        BtlDeprovisionKey = 1802,
        BtlUbgConfig = 1803,
        BtlUbgData = 1804,
        BtlSlcFeatureManifest = 2049,
        BtlCapabilities = 36865,
        BtlStatusPlaybook = 36866,
        BtlConfigImageHash = 36867,
        BtlTpmCertThumbPrint = 36868,
        BtlDevTokenCreated = 36869,
        BtlStatusHotkey = 36870,
        BtlStatusManifest = 36871,
        BtlStatusUnattended = 36872
    }

    /// <summary>
    /// Pack = 1 gives 312 bytes. Each array must be exactly its SizeConst long to marshal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SecMsgStruct
    {
        public uint ServerId;
        public uint TimeStamp;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] UUID;

        public uint UpdateIndex;
        public byte Type;
        public byte RedirectIp4AddrCnt;
        public byte RedirectIp6AddrCnt;
        public byte RedirectUrlCnt;
        public ushort MessageSize;
        public byte Manage;
        public byte Reserved;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] Esn;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Cert;
    }

    /// <summary>
    /// Numbering matches the Win32 SECURITY_IMPERSONATION_LEVEL.
    /// </summary>
    internal enum SecurityImpersonationLevel
    {
        Anonymous = 0,
        Identification = 1,
        Impersonation = 2,
        Delegation = 3
    }

    public enum TOKEN_ELEVATION_TYPE
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull = 2,
        TokenElevationTypeLimited = 3
    }

    /// <summary>
    /// Numbering matches the Win32 TOKEN_INFORMATION_CLASS, which starts at 1.
    /// </summary>
    public enum TOKEN_INFORMATION_CLASS
    {
        TokenUser = 1,
        TokenGroups = 2,
        TokenPrivileges = 3,
        TokenOwner = 4,
        TokenPrimaryGroup = 5,
        TokenDefaultDacl = 6,
        TokenSource = 7,
        TokenType = 8,
        TokenImpersonationLevel = 9,
        TokenStatistics = 10,
        TokenRestrictedSids = 11,
        TokenSessionId = 12,
        TokenGroupsAndPrivileges = 13,
        TokenSessionReference = 14,
        TokenSandBoxInert = 15,
        TokenAuditPolicy = 16,
        TokenOrigin = 17,
        TokenElevationType = 18,
        TokenLinkedToken = 19,
        TokenElevation = 20,
        TokenHasRestrictions = 21,
        TokenAccessInformation = 22,
        TokenVirtualizationAllowed = 23,
        TokenVirtualizationEnabled = 24,
        TokenIntegrityLevel = 25,
        TokenUIAccess = 26,
        TokenMandatoryPolicy = 27,
        TokenLogonSid = 28,
        MaxTokenInfoClass = 29
    }

    /// <summary>
    /// Read = 0x20000 | Query = 131080, and Write = 0x20000 | 32 | 64 | 128 = 131296. AllAccess =
    /// 0xF0000 | 0x1FF (all nine low flags) = 983551.
    /// </summary>
    [Flags]
    internal enum TokenAccessLevels
    {
        AssignPrimary = 1,
        Duplicate = 2,
        Impersonate = 4,
        Query = 8,
        QuerySource = 16,
        AdjustPrivileges = 32,
        AdjustGroups = 64,
        AdjustDefault = 128,
        AdjustSessionId = 256,
        Read = 131080,
        Write = 131296,
        AllAccess = 983551,
        MaximumAllowed = 33554432
    }

    internal enum TokenType
    {
        Primary = 1,
        Impersonation = 2
    }
}
