using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace QuasaliaUtil
{
    /// <summary>
    /// Small helpers: number parsing, hex text, byte arrays.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// The .NET Framework 4.5+ release number from the registry; 0 when absent.
        /// </summary>
        public static int Get45PlusFromRegistry()
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                .OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                object release = key?.GetValue("Release");
                return release is int value ? value : 0;
            }
        }

        /// <summary>"0x…" hex or decimal; UInt32.MaxValue when the text is not a number.</summary>
        public static uint ParseInt(string text)
        {
            return ParseInt(text, out uint value) ? value : uint.MaxValue;
        }

        /// <summary>"0x…" hex or decimal.</summary>
        public static bool ParseInt(string text, out uint value)
        {
            text = (text ?? "").Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            }
            return uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Hex, with or without "0x"; UInt32.MaxValue when the text is not hex.</summary>
        public static uint ParseHex(string text)
        {
            return ParseHex(text, out uint value) ? value : uint.MaxValue;
        }

        /// <summary>Hex, with or without "0x".</summary>
        public static bool ParseHex(string text, out uint value)
        {
            text = (text ?? "").Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) text = text.Substring(2);
            return uint.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Two hex digits a byte, each followed by the separator. With showChars, 16 bytes a line,
        /// each line followed by its printable characters. At most maxBytes bytes are written,
        /// then "...". Null gives null.
        /// </summary>
        public static string Bin2HexText(byte[] data, bool showChars = true, string separator = " ", bool upperCase = false, int maxBytes = int.MaxValue)
        {
            if (data == null) return null;

            int count = Math.Min(data.Length, Math.Max(0, maxBytes));
            var text = new StringBuilder();
            var chars = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                text.Append(data[i].ToString(upperCase ? "X2" : "x2")).Append(separator);
                if (!showChars) continue;

                chars.Append(data[i] < 32 || (data[i] >= 127 && data[i] < 160) ? '.' : Convert.ToChar(data[i]));
                if (chars.Length == 16 || i == count - 1)
                {
                    text.Append(' ', (16 - chars.Length) * (2 + separator.Length)).Append(' ').Append(chars);
                    chars.Clear();
                    if (i != count - 1) text.Append("\r\n");
                }
            }
            if (count < data.Length) text.Append("...");
            return text.ToString();
        }

        /// <summary>Hex digits (spaces, commas, dashes and "0x" ignored) to bytes; null when not hex.</summary>
        public static byte[] HexText2Bin(string text)
        {
            if (text == null) return null;
            text = text.Replace("0x", "").Replace("0X", "");
            var digits = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsWhiteSpace(c) || c == ',' || c == '-') continue;
                if (!Uri.IsHexDigit(c)) return null;
                digits.Append(c);
            }
            if (digits.Length % 2 != 0) return null;

            byte[] data = new byte[digits.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = byte.Parse(digits.ToString(2 * i, 2), NumberStyles.AllowHexSpecifier);
            }
            return data;
        }

        public static bool IsBase64String(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return false;
            try
            {
                Convert.FromBase64String(text.Trim());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static byte[] ConcatArrays(byte[] first, byte[] second)
        {
            first = first ?? new byte[0];
            second = second ?? new byte[0];
            byte[] result = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return result;
        }

        /// <summary>A reversed copy.</summary>
        public static byte[] Reverse(byte[] data)
        {
            byte[] copy = (byte[])data.Clone();
            Array.Reverse(copy);
            return copy;
        }

        /// <summary>Eight upper-case hex digits.</summary>
        public static string ToHexStr(uint value)
        {
            return value.ToString("X8");
        }

        public static long DateTimeToUnixTimestamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public static T ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
