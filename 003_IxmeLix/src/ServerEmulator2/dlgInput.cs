using System.Drawing;
using System.Windows.Forms;

namespace ServerEmulator2
{
    /// <summary>
    /// A small input dialog: one label and text box, more rows added with DlgItem, OK and Cancel.
    /// </summary>
    public class dlgInput : Form
    {
        const int RowHeight = 28;

        public Button btnOK;
        public Button btnCancel;
        public Label lblName;
        public TextBox txtValue;

        public dlgInput()
        {
            lblName = new Label { Location = new Point(12, 15), AutoSize = true };
            txtValue = new TextBox { Location = new Point(140, 12), Width = 300, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(284, 48), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(365, 48), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

            Text = "Input";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(455, 82);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblName, txtValue, btnOK, btnCancel });
        }

        /// <summary>
        /// One more label and text row; the form grows to hold it.
        /// </summary>
        public class DlgItem
        {
            readonly TextBox text;

            public DlgItem(dlgInput dlg, string label, string value)
            {
                int top = dlg.ClientSize.Height - 70 + RowHeight + 12;
                dlg.ClientSize = new Size(dlg.ClientSize.Width, dlg.ClientSize.Height + RowHeight);
                text = new TextBox { Location = new Point(140, top - 3), Width = dlg.txtValue.Width, Text = value, Anchor = dlg.txtValue.Anchor };
                dlg.Controls.Add(new Label { Location = new Point(12, top), AutoSize = true, Text = label });
                dlg.Controls.Add(text);
            }

            public string Value => text.Text;
        }
    }
}
