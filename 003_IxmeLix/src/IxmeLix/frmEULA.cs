using System.Drawing;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// The licence agreement, shown until it is accepted: OK accepts, anything else closes the
    /// program.
    /// </summary>
    public class frmEULA : Form
    {
        public frmEULA()
        {
            Text = "End User License Agreement";
            ClientSize = new Size(560, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            var txtEula = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Location = new Point(12, 12),
                Size = new Size(536, 296),
                Text = "This repository holds no licence text. The end user license agreement that governs the use of "
                    + "this program is to be placed here.\r\n\r\nBy choosing \"I Accept\" you agree to its terms; "
                    + "\"Decline\" closes the program.",
            };
            var btnAccept = new Button { Text = "I Accept", DialogResult = DialogResult.OK, Location = new Point(392, 320) };
            var btnDecline = new Button { Text = "Decline", DialogResult = DialogResult.Cancel, Location = new Point(473, 320) };
            Controls.AddRange(new Control[] { txtEula, btnAccept, btnDecline });
            AcceptButton = btnAccept;
            CancelButton = btnDecline;
        }
    }
}
