using System.Drawing;
using System.Windows.Forms;
using WelveTor;

namespace IxmeLix
{
    /// <summary>
    /// Tools &gt; Set SMBIOS Platform: the platform's make and model as the program reads them
    /// from the inventory (AgentApi.InventoryDict), which OK sets until the inventory is read
    /// again.
    /// </summary>
    public class SmbiosPlatformDlg : Form
    {
        readonly TextBox txtMake = new TextBox { Location = new Point(100, 12), Width = 260 };
        readonly TextBox txtModel = new TextBox { Location = new Point(100, 40), Width = 260 };

        public SmbiosPlatformDlg()
        {
            Text = "Set SMBIOS Platform";
            ClientSize = new Size(372, 108);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            var inventory = AgentApi.InventoryDict;
            txtMake.Text = inventory.TryGetValue("ComputerMake", out string make) ? make : "";
            txtModel.Text = inventory.TryGetValue("ComputerModel", out string model) ? model : "";
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(204, 74) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(285, 74) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Make:", Location = new Point(12, 15), AutoSize = true }, txtMake,
                new Label { Text = "Model:", Location = new Point(12, 43), AutoSize = true }, txtModel,
                btnOK, btnCancel,
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                AgentApi.InventoryDict["ComputerMake"] = txtMake.Text.Trim();
                AgentApi.InventoryDict["ComputerModel"] = txtModel.Text.Trim();
                QuasaliaUtil.Log.New("SMBIOS platform set to {0} {1}\r\n", txtMake.Text.Trim(), txtModel.Text.Trim());
            };
        }
    }
}
