using System;
using System.Windows.Forms;

namespace Microsoft.Win32
{
    /// <summary>
    /// The program's settings, kept under HKCU\Software\IxmeLix, and plain registry reads.
    /// </summary>
    public static class RegKey
    {
        const string AppKey = @"Software\IxmeLix";

        /// <summary>
        /// The stored value converted to the type of def (bool, int, string, string[]); def when
        /// the value is absent or does not convert. A stored string[] comes back as it is.
        /// </summary>
        public static object LoadAppSetting(string name, object def)
        {
            object value;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AppKey))
            {
                value = key?.GetValue(name);
            }
            if (value == null || def == null) return value ?? def;

            try
            {
                if (value is string[]) return value;
                if (def is string[]) return new[] { value.ToString() };
                if (def is string) return value.ToString();
                return Convert.ChangeType(value, def.GetType());
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return def;
            }
        }

        /// <summary>Stores the value: int as a DWORD, string[] as a multi-string, anything else as text.</summary>
        public static void SaveAppSetting(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AppKey))
            {
                if (value is int || value is string[]) key.SetValue(name, value);
                else key.SetValue(name, value?.ToString() ?? "");
            }
        }

        /// <summary>A value under "HKLM" or "HKCU"; null when absent.</summary>
        public static object GetValue(string hive, string path, string name)
        {
            using (RegistryKey key = Hive(hive).OpenSubKey(path))
            {
                return key?.GetValue(name);
            }
        }

        /// <summary>A value under "HKLM" or "HKCU"; when absent, def is stored and returned.</summary>
        public static object GetValueOrSetDefault(string hive, string path, string name, object def)
        {
            object value = GetValue(hive, path, name);
            if (value != null) return value;

            using (RegistryKey key = Hive(hive).CreateSubKey(path))
            {
                key.SetValue(name, def);
            }
            return def;
        }

        /// <summary>
        /// Starts the program again after the next reboot (RunOnce under HKCU or HKLM), in the
        /// current directory.
        /// </summary>
        public static void ArmRunOnce(bool hkcu)
        {
            RegistryKey root = hkcu ? Registry.CurrentUser : Registry.LocalMachine;
            using (RegistryKey key = root.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce"))
            {
                key.SetValue("IxmeLix", "\"" + Application.ExecutablePath + "\"");
            }
            SaveAppSetting("StartDirectory", Environment.CurrentDirectory);
        }

        static RegistryKey Hive(string hive)
        {
            return hive == "HKLM" ? Registry.LocalMachine : Registry.CurrentUser;
        }
    }
}
