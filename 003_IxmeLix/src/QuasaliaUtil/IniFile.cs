using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuasaliaUtil
{
    /// <summary>
    /// The program's settings.ini, beside the executable: "[section]" lines, then "key=value"
    /// lines. Each call reads the file again, and each change writes it back whole.
    /// </summary>
    public class IniFile
    {
        public string Path { get; } = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini");

        /// <summary>The value, or "" when the section or key is missing.</summary>
        public string GetValue(string section, string key)
        {
            var sections = Read();
            return sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value) ? value : "";
        }

        /// <summary>Sets a value; a null value deletes the key, a null key deletes the section.</summary>
        public void SetValue(string section, string key, string value)
        {
            var sections = Read();
            if (key == null)
            {
                sections.Remove(section);
            }
            else if (value == null)
            {
                if (sections.TryGetValue(section, out var keys)) keys.Remove(key);
            }
            else
            {
                if (!sections.TryGetValue(section, out var keys)) sections[section] = keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                keys[key] = value;
            }
            Write(sections);
        }

        /// <summary>The section's entries as "name=value" strings.</summary>
        public string[] GetKeys(string section)
        {
            return Read().TryGetValue(section, out var keys) ? keys.Select(k => k.Key + "=" + k.Value).ToArray() : new string[0];
        }

        /// <summary>Base64, broken into lines.</summary>
        public string CryptBinaryToString(byte[] data)
        {
            return data == null ? null : Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Base64 (line breaks allowed, padding optional: a value read back as "name=value" loses
        /// its trailing '=') to bytes; null when it is not Base64.
        /// </summary>
        public byte[] CryptStringToBinary(string text)
        {
            try
            {
                string base64 = new string((text ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray()).TrimEnd('=');
                return Convert.FromBase64String(base64 + new string('=', (4 - base64.Length % 4) % 4));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        Dictionary<string, Dictionary<string, string>> Read()
        {
            var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(Path)) return sections;

            Dictionary<string, string> keys = null;
            foreach (string raw in File.ReadAllLines(Path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2);
                    if (!sections.TryGetValue(name, out keys)) sections[name] = keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                else if (keys != null && line.Contains("=") && !line.StartsWith(";"))
                {
                    int eq = line.IndexOf('=');
                    keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return sections;
        }

        void Write(Dictionary<string, Dictionary<string, string>> sections)
        {
            var lines = new List<string>();
            foreach (var section in sections)
            {
                lines.Add("[" + section.Key + "]");
                lines.AddRange(section.Value.Select(k => k.Key + "=" + k.Value));
                lines.Add("");
            }
            File.WriteAllLines(Path, lines);
        }
    }
}
