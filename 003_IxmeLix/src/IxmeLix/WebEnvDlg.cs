using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// Edits an environment's fields; with null it makes a new environment, which OK adds to the
    /// list and selects.
    /// </summary>
    public class WebEnvDlg : Form
    {
        readonly QuasaliaEnvironment env;
        readonly TextBox txtName = new TextBox(), txtCcHost = new TextBox(), txtApiHost = new TextBox(), txtApiRegion = new TextBox(),
            txtApiService = new TextBox(), txtPrefix = new TextBox(), txtCtSrvHost = new TextBox();

        public WebEnvDlg(QuasaliaEnvironment env)
        {
            this.env = env;
            Text = env == null ? "New Environment" : "Edit Environment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            var rows = new (string, TextBox, string)[]
            {
                ("Name", txtName, env?.Name), ("Console host", txtCcHost, env?.CcHost), ("API host[:port]", txtApiHost, env?.ApiHost),
                ("API region", txtApiRegion, env?.ApiRegion), ("API service", txtApiService, env?.ApiService),
                ("Prefix", txtPrefix, env?.Prefix), ("Callhome server host", txtCtSrvHost, env?.CtSrvHost),
            };
            int y = 12;
            foreach (var (label, box, value) in rows)
            {
                Controls.Add(new Label { Text = label + ":", Location = new Point(12, y + 3), AutoSize = true });
                box.Location = new Point(150, y);
                box.Width = 280;
                box.Text = value ?? "";
                Controls.Add(box);
                y += 28;
            }
            txtName.ReadOnly = env?.Name == "Production";

            var btnOK = new Button { Text = "OK", Location = new Point(274, y + 8), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(355, y + 8), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(445, y + 44);
            btnOK.Click += BtnOK_Click;
        }

        void BtnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            var list = QuasaliaEnvironment.GetList();
            if (name.Length == 0 || string.IsNullOrWhiteSpace(txtApiHost.Text) || (env?.Name != name && list.Any(e => e.Name == name)))
            {
                QuasaliaUtil.Msg.Error("A unique name and an API host are needed.");
                DialogResult = DialogResult.None;
                return;
            }

            var target = env ?? new QuasaliaEnvironment();
            target.Name = name;
            target.CcHost = txtCcHost.Text.Trim();
            target.ApiHost = txtApiHost.Text.Trim();
            target.ApiRegion = txtApiRegion.Text.Trim();
            target.ApiService = txtApiService.Text.Trim();
            target.Prefix = txtPrefix.Text.Trim();
            target.CtSrvHost = txtCtSrvHost.Text.Trim();

            if (env == null) list.Add(target);
            QuasaliaEnvironment.SelectedEnvIdx = list.IndexOf(target);
        }
    }
}
