// Stand-in for the UrlBase64 package (not served here): only the members IxmeLix calls.
using System;

namespace NeoSmart.Utils
{
    public enum PaddingPolicy
    {
        Discard,
        Preserve,
    }

    /// <summary>
    /// Base64 with the URL-safe alphabet ('-' for '+', '_' for '/').
    /// </summary>
    public static class UrlBase64
    {
        public static string Encode(byte[] bytes, PaddingPolicy padding = PaddingPolicy.Discard)
        {
            string text = Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
            return padding == PaddingPolicy.Discard ? text.TrimEnd('=') : text;
        }

        /// <summary>Decodes URL-safe or standard Base64, padded or not.</summary>
        public static byte[] Decode(string encoded)
        {
            string text = encoded.Replace('-', '+').Replace('_', '/').TrimEnd('=');
            return Convert.FromBase64String(text + new string('=', (4 - text.Length % 4) % 4));
        }
    }
}
