using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServerEmulator2
{
    /// <summary>
    /// The dialog that hosts a message's configuration panels. The caller adds the panels; each
    /// panel's Tag is its validation callback (Func&lt;bool&gt;), called by Save. A panel checks
    /// and saves its fields itself when the focus leaves it.
    /// </summary>
    public class SecMsgConfigForm : Form
    {
        public Button btnSave = new Button { Text = "Save", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
        readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, CausesValidation = false, Anchor = AnchorStyles.Top | AnchorStyles.Right };
        readonly Button btnLoadDefaults = new Button { Text = "Load Defaults", AutoSize = true, CausesValidation = false, Location = new Point(8, 8) };
        readonly Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };

        /// <summary>Loads the shown panel's defaults; set by the panel.</summary>
        public Action ActionLoadDefaults { get; set; }

        public SecMsgConfigForm()
        {
            Text = "Configure Message";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 480);
            btnCancel.Location = new Point(buttons.Width - btnCancel.Width - 8, 8);
            btnSave.Location = new Point(btnCancel.Left - btnSave.Width - 8, 8);
            buttons.Controls.AddRange(new Control[] { btnLoadDefaults, btnSave, btnCancel });
            Controls.Add(buttons);
            AcceptButton = btnSave;
            CancelButton = btnCancel;

            btnLoadDefaults.Click += (s, e) => ActionLoadDefaults?.Invoke();
            btnSave.Click += (s, e) => { if (!PanelsValid(this)) DialogResult = DialogResult.None; };
        }

        /// <summary>The panels fill the space above the buttons.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != buttons) e.Control.BringToFront();
        }

        static bool PanelsValid(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.Tag is Func<bool> validate && !validate()) return false;
                if (!PanelsValid(c)) return false;
            }
            return true;
        }
    }
}
