using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PriroRia
{
    /// <summary>
    /// The vendor's extended-message editor: the command bytes, typed in hex, and the firmware's
    /// extended status for this vendor.
    /// </summary>
    public class PriroRia : Form
    {
        readonly TextBox txtPayload = new TextBox { Location = new Point(12, 30), Size = new Size(456, 80), Multiline = true, ScrollBars = ScrollBars.Vertical };
        readonly TextBox txtStatus = new TextBox { Location = new Point(12, 140), Size = new Size(456, 80), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        byte[] payload;

        public PriroRia()
        {
            Text = "PriroRia Extended Message";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 266);
            var btnOK = new Button { Text = "OK", Location = new Point(312, 232), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(393, 232), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Command bytes (hex):", Location = new Point(12, 10), AutoSize = true }, txtPayload,
                new Label { Text = "Extended status:", Location = new Point(12, 120), AutoSize = true }, txtStatus,
                btnOK, btnCancel,
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Shown += (s, e) => payload = null;
            btnOK.Click += (s, e) => payload = ParseHex(txtPayload.Text) ?? new byte[1];
        }

        /// <summary>The firmware's extended status for this vendor, or an empty array.</summary>
        public byte[] ExtStatus
        {
            set => txtStatus.Text = ParseExtStatus(value);
        }

        /// <summary>
        /// Read after the dialog closes: null when cancelled, a 1-byte array when the text is not
        /// hex (the dialog is to be shown again), otherwise the command bytes.
        /// </summary>
        public byte[] Payload => payload;

        public string ParsePayload(byte[] buff)
        {
            if (buff == null || buff.Length == 0) return "PriroRia: no command bytes";
            return string.Format("PriroRia command, {0} bytes: {1}", buff.Length, Hex(buff));
        }

        public string ParseExtStatus(byte[] buff)
        {
            if (buff == null || buff.Length == 0) return "No extended status";
            return string.Format("PriroRia status, {0} bytes: {1}", buff.Length, Hex(buff));
        }

        static string Hex(byte[] buff)
        {
            var sb = new StringBuilder();
            foreach (byte b in buff) sb.Append(b.ToString("x2")).Append(' ');
            return sb.ToString().TrimEnd();
        }

        static byte[] ParseHex(string text)
        {
            string digits = text.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("0x", "");
            if (digits.Length == 0 || digits.Length % 2 != 0) return null;
            byte[] data = new byte[digits.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                if (!byte.TryParse(digits.Substring(2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out data[i])) return null;
            }
            return data;
        }
    }
}
