using System;
using System.Collections.Generic;

namespace DrasaNia
{
    /// <summary>
    /// The firmware's status codes (the Status of the QuasaliaStatus variable and of status
    /// records) and their text.
    /// </summary>
    public static class QuasaliaStatus
    {
        public const ushort SUCCESS = 0;

        static readonly Dictionary<ushort, string> Texts = new Dictionary<ushort, string>
        {
            { SUCCESS, "Success" },
            { 1, "Invalid parameter" },
            { 2, "Invalid signature" },
            { 3, "Invalid nonce" },
            { 4, "Invalid server id" },
            { 5, "Invalid ESN" },
            { 6, "Invalid device UUID" },
            { 7, "Message expired" },
            { 8, "Not activated" },
            { 9, "AuthKey not ready" },
            { 10, "Unsupported message" },
            { 11, "Out of resources" },
            { 12, "Key revoked" },
            { 13, "Device locked" },
        };

        /// <summary>The status's text; verbose adds the code, each line indented by indent spaces.</summary>
        public static string InterpretStatus(ushort status, bool verbose, int indent)
        {
            string text = Texts.TryGetValue(status, out string t) ? t : "Unknown status";
            return verbose ? new string(' ', Math.Max(0, indent)) + string.Format("0x{0:x4}: {1}", status, text) : text;
        }

        /// <summary>The UEFI status's name; verbose adds the code and whether it is an error.</summary>
        public static string InterpretEfiStatus(ushort status, bool verbose)
        {
            string name = Enum.IsDefined(typeof(EFI_STATUS), status) ? "EFI_" + (EFI_STATUS)status : "Unknown EFI status";
            if (!verbose) return name;
            return string.Format("0x{0:x4}: {1} ({2})", status, name, status == 0 ? "success" : (status & 0x8000) != 0 ? "error" : "warning");
        }
    }
}
