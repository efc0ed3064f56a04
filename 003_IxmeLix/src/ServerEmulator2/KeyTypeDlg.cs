/*
 * Modal dialog where the user picks a key type and then a size from a list that depends on that
 * type; callers read both choices through KeyType and KeySize after it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerEmulator2
{
    public partial class KeyTypeDlg : Form
    {
        public string KeyType { get { return cmbKeyType.Text; } }
        /// <summary>
        /// Both combo boxes are drop-down lists, so the text is one of the numeric strings added in
        /// UpdateControls; for example, "2048" parses to 2048.
        /// </summary>
        public int KeySize { get { return int.Parse(cmbKeySize.Text); } }

        public KeyTypeDlg()
        {
            InitializeComponent();
            // Starts as Cancel, so closing the dialog any way other than OK reports a cancel.
            this.DialogResult = DialogResult.Cancel;
            // Selecting index 0 ("RSA") raises SelectedIndexChanged, which fills the size list
            // before the dialog is shown.
            cmbKeyType.SelectedIndex = 0;
        }

        private void UpdateControls()
        { 
            // Clearing first drops the sizes of the previous type. Each case then picks a default:
            // RSA index 2 is "2048", ECC index 4 is "256" and ML index 2 is "87".
            cmbKeySize.Items.Clear();

            switch (cmbKeyType.Text)
            {
                case "RSA":
                    cmbKeySize.Items.AddRange(new object[] { "1024","1536", "2048","3072","4096" });
                    cmbKeySize.SelectedIndex = 2;
                    break;
                case "ECC":
                    cmbKeySize.Items.AddRange(new object[] { "112", "160","192","224", "256","384","521" });
                    cmbKeySize.SelectedIndex = 4;
                    break;
                case "ML":
                    cmbKeySize.Items.AddRange(new object[] { "44", "65", "87" });
                    cmbKeySize.SelectedIndex = 2;
                    break;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmbKeyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
    }
}
