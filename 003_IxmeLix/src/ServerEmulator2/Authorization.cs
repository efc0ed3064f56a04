using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CydaVan;
using DrasaNia;
using QuasaliaUtil;

namespace ServerEmulator2
{
    /// <summary>
    /// The Authorization tab: the current AuthKey checked against the firmware's nonces.
    /// </summary>
    public class Authorization : UserControl
    {
        public event EventHandler OnManageKeys;

        readonly ToolStripStatusLabel statusLabel;
        readonly FwStatus fwStatus;
        readonly Label lblAuthKey = new Label { AutoSize = true, Location = new Point(12, 16) };
        readonly Label lblNonce = new Label { AutoSize = true, Location = new Point(12, 44) };
        readonly Button btnManageKeys = new Button { Text = "Manage Keys...", AutoSize = true, Location = new Point(12, 76) };

        public Authorization(ToolStripStatusLabel statusLabel, FwStatus fwStatus)
        {
            this.statusLabel = statusLabel;
            this.fwStatus = fwStatus;
            Dock = DockStyle.Fill;
            Controls.AddRange(new Control[] { lblAuthKey, lblNonce, btnManageKeys });
            btnManageKeys.Click += (s, e) => OnManageKeys?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows whether a nonce of the firmware belongs to the current AuthKey.</summary>
        public void UpdateAuthKeyStatus()
        {
            QuasaliaKey key = fwStatus.CurrentAuthKey;
            List<Nonce> nonces = Nonce.VarToNonces(fwStatus.VarNonce);
            string text;
            if (key == null)
            {
                Msg.ErrorLabel(lblAuthKey, "Current AuthKey: not set");
                text = "AuthKey: not set";
            }
            else
            {
                Msg.InfoLabel(lblAuthKey, string.Format("Current AuthKey: 0x{0:x8} {1}", key.Id, key.Name));
                text = "AuthKey: 0x" + key.Id.ToString("x8");
            }

            Nonce match = nonces?.Find(n => key != null && n.KeyId == key.Id);
            if (nonces == null) Msg.ErrorLabel(lblNonce, "Firmware nonce: not found");
            else if (match == null) Msg.ErrorLabel(lblNonce, "Firmware nonce: no nonce for the current AuthKey");
            else Msg.InfoLabel(lblNonce, string.Format("Firmware nonce: matches the current AuthKey (ServerId 0x{0:x8})", match.ServerId));

            if (statusLabel != null) statusLabel.Text = text + (match != null ? " (authorized)" : " (not authorized)");
        }
    }
}
