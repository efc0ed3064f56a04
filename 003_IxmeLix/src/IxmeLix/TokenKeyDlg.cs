using System.Drawing;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// Shows an API token: "" when importing (the token file, its id shown), "v3" when generating
    /// a key (the public key to upload; the user types the id the service gives back).
    /// </summary>
    public class TokenKeyDlg : Form
    {
        readonly TextBox txtTokenId = new TextBox { Location = new Point(100, 12), Width = 440 };
        readonly TextBox txtTokenKey = new TextBox { Location = new Point(12, 44), Size = new Size(528, 220), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public TokenKeyDlg(string mode)
        {
            Text = mode == "v3" ? "Upload this public key, then enter the token id" : "Import token";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            txtTokenId.ReadOnly = mode != "v3";
            var btnOK = new Button { Text = "OK", Location = new Point(384, 276), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(465, 276), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Text = "Token id:", Location = new Point(12, 15), AutoSize = true }, txtTokenId, txtTokenKey, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(552, 312);
            btnOK.Click += (s, e) => { if (mode == "v3" && string.IsNullOrWhiteSpace(txtTokenId.Text)) DialogResult = DialogResult.None; };
        }

        public string TokenId
        {
            get => txtTokenId.Text.Trim();
            set => txtTokenId.Text = value ?? "";
        }

        public string TokenKey
        {
            set => txtTokenKey.Text = value ?? "";
        }
    }
}
