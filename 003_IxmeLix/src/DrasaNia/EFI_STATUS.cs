namespace DrasaNia
{
    /// <summary>
    /// UEFI status codes as the firmware reports them in 16 bits: errors have the high bit set.
    /// </summary>
    public enum EFI_STATUS : ushort
    {
        SUCCESS = 0,
        WARN_UNKNOWN_GLYPH = 1,
        WARN_DELETE_FAILURE = 2,
        WARN_WRITE_FAILURE = 3,
        WARN_BUFFER_TOO_SMALL = 4,
        WARN_STALE_DATA = 5,
        LOAD_ERROR = 0x8001,
        INVALID_PARAMETER = 0x8002,
        UNSUPPORTED = 0x8003,
        BAD_BUFFER_SIZE = 0x8004,
        BUFFER_TOO_SMALL = 0x8005,
        NOT_READY = 0x8006,
        DEVICE_ERROR = 0x8007,
        WRITE_PROTECTED = 0x8008,
        OUT_OF_RESOURCES = 0x8009,
        VOLUME_CORRUPTED = 0x800A,
        VOLUME_FULL = 0x800B,
        NO_MEDIA = 0x800C,
        MEDIA_CHANGED = 0x800D,
        NOT_FOUND = 0x800E,
        ACCESS_DENIED = 0x800F,
        NO_RESPONSE = 0x8010,
        NO_MAPPING = 0x8011,
        TIMEOUT = 0x8012,
        NOT_STARTED = 0x8013,
        ALREADY_STARTED = 0x8014,
        ABORTED = 0x8015,
        ICMP_ERROR = 0x8016,
        TFTP_ERROR = 0x8017,
        PROTOCOL_ERROR = 0x8018,
        INCOMPATIBLE_VERSION = 0x8019,
        SECURITY_VIOLATION = 0x801A,
        CRC_ERROR = 0x801B,
        END_OF_MEDIA = 0x801C,
        END_OF_FILE = 0x801F,
        INVALID_LANGUAGE = 0x8020,
        COMPROMISED_DATA = 0x8021,
    }
}
