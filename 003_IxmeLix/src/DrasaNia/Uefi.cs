using System;
using System.Runtime.InteropServices;
using CydaVan;

namespace DrasaNia
{
    /// <summary>
    /// The machine's UEFI variables, through the Windows firmware-variable and token APIs.
    /// </summary>
    public static class Uefi
    {
        const int MaxVariableSize = 0x10000;
        const int ERROR_INVALID_FUNCTION = 1;
        const uint SE_PRIVILEGE_ENABLED = 2;

        [StructLayout(LayoutKind.Sequential)]
        struct LUID
        {
            public uint LowPart;
            public int HighPart;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct TOKEN_PRIVILEGES
        {
            public uint PrivilegeCount;
            public LUID Luid;
            public uint Attributes;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern uint GetFirmwareEnvironmentVariableExW(string name, string guid, byte[] buffer, uint size, out uint attributes);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool SetFirmwareEnvironmentVariableExW(string name, string guid, byte[] value, uint size, uint attributes);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern uint GetFirmwareEnvironmentVariableW(string name, string guid, IntPtr buffer, uint size);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool OpenProcessToken(IntPtr process, TokenAccessLevels access, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool LookupPrivilegeValueW(string systemName, string name, out LUID luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool AdjustTokenPrivileges(IntPtr token, bool disableAll, ref TOKEN_PRIVILEGES newState, uint length, IntPtr previousState, IntPtr returnLength);

        static string Braced(string guid)
        {
            return new Guid(guid).ToString("B");
        }

        /// <summary>The variable's value; null when it is absent.</summary>
        public static byte[] ReadUefiVariable(string name, string guid, out uint attr)
        {
            byte[] buffer = new byte[MaxVariableSize];
            uint size = GetFirmwareEnvironmentVariableExW(name, Braced(guid), buffer, (uint)buffer.Length, out attr);
            if (size == 0) return null;
            byte[] value = new byte[size];
            Array.Copy(buffer, value, size);
            return value;
        }

        /// <summary>Writes the variable; an empty value deletes it.</summary>
        public static bool WriteUefiVariable(string name, string guid, byte[] value, uint attr)
        {
            value = value ?? new byte[0];
            return SetFirmwareEnvironmentVariableExW(name, Braced(guid), value, (uint)value.Length, attr);
        }

        /// <summary>Enables SeSystemEnvironmentPrivilege for this process.</summary>
        public static bool SetAccessPrivilege()
        {
            if (!OpenProcessToken(GetCurrentProcess(), TokenAccessLevels.AdjustPrivileges | TokenAccessLevels.Query, out IntPtr token)) return false;
            try
            {
                if (!LookupPrivilegeValueW(null, "SeSystemEnvironmentPrivilege", out LUID luid)) return false;
                var privileges = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Luid = luid, Attributes = SE_PRIVILEGE_ENABLED };
                return AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero) && Marshal.GetLastWin32Error() == 0;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        /// <summary>
        /// True when the firmware is UEFI: reading a dummy variable then fails with another error
        /// than ERROR_INVALID_FUNCTION.
        /// </summary>
        public static bool CheckUefiSupported()
        {
            GetFirmwareEnvironmentVariableW("", "{00000000-0000-0000-0000-000000000000}", IntPtr.Zero, 0);
            return Marshal.GetLastWin32Error() != ERROR_INVALID_FUNCTION;
        }
    }
}
