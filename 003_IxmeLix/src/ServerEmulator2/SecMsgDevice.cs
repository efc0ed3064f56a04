/*
 * Lets the user edit the device parameters of a secure message and keeps them in an INI store.
 * When the control is entered (and once from the constructor), values load from the
 * "Configuration" section. Validating runs GetMsgParameters and cancels focus loss on bad input,
 * and Validated saves back unless the parent dialog was cancelled. LoadDefaults is handed to the
 * parent form: it loads "ConfigurationDefaults" and persists them as "Configuration". The Device
 * UUID box follows the firmware UUID from FwStatus until the user generates, clears or resets it;
 * deviceUuidChanged records that choice across loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using System.Management;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using CydaVan;
using System.Net.Http;

namespace ServerEmulator2
{
    public partial class SecMsgDevice : UserControl
    {
        /// <summary>
        /// Supplies the firmware's Device UUID, which the UUID box is compared with and reset to,
        /// and the selected message type.
        /// </summary>
        private FwStatus FwStatusControl;
        /// <summary>
        /// Shared settings store read by LoadIniSettings and written by SaveIniSettings.
        /// </summary>
        private QuasaliaUtil.IniFile iniFile = new QuasaliaUtil.IniFile();
        /// <summary>
        /// Set when validation cancels; the next Enter clears it and skips reloading, so the user's
        /// rejected input stays on screen instead of being replaced by stored values.
        /// </summary>
        private bool ValidationFailed = false;
        /// <summary>
        /// Set after a UUID is generated or cleared, or a default reset is accepted; while set,
        /// loading "Configuration" keeps the box's UUID instead of the firmware's. btnReset_Click
        /// clears it.
        /// </summary>
        private bool deviceUuidChanged = false;
        /// <summary>
        /// All-ff value that, like Guid.Empty, counts as "no UUID set" in the firmware checks
        /// below.
        /// </summary>
        private Guid BlankGUID = new Guid("ffffffffffffffffffffffffffffffff");
        private SecMsgConfigForm parentForm;
        /// <summary>
        /// Filled by GetMsgParameters only when the revoke text is non-blank; otherwise it keeps
        /// whatever an earlier call left, or null.
        /// </summary>
        public List<uint> SecMsgRevokeList;
        
        public SecMsgDevice(FwStatus fwStatusControl)
        {
            InitializeComponent();
            FwStatusControl = fwStatusControl;
            // The tag carries ValidateMessage as a Func<bool> for whoever reads Tag.
            this.Tag = (Func<bool>)this.ValidateMessage;
            
            // Force initial load of settings
            SecMsgDevice_Enter(null, null);
        }

        /// <summary>
        /// These properties read and write the controls directly, so setting one updates the screen
        /// at once.
        /// </summary>
        public string SecMsgDeviceESN
        {
            get { return txtSecureMsgDeviceESN.Text; }
            set { txtSecureMsgDeviceESN.Text = value; }
        }
        
        public string SecMsgDeviceGUID
        {
            get { return txtSecureMsgDeviceUUID.Text; }
            set { txtSecureMsgDeviceUUID.Text = value; }
        }
        
        public string SecMsgServerId
        {
            get { return txtSecureMsgServerId.Text; }
            set { txtSecureMsgServerId.Text = value; }
        }
        
        public string SecMsgRedirectIp
        {
            get { return txtSecureMsgRedirectIP.Text; }
            set { txtSecureMsgRedirectIP.Text = value; }
        }
        
        public string SecMsgRedirectURL
        {
            get { return txtSecureMsgRedirectURL.Text; }
            set { txtSecureMsgRedirectURL.Text = value; }
        }
        
        public string SecMsgRedirectIP6
        {
            get { return txtSecureMsgRedirectIP6.Text; }
            set { txtSecureMsgRedirectIP6.Text = value; }
        }
        
        public bool SecMsgPersistSak
        {
            get { return chkPersistentSak.Checked; }
            set { chkPersistentSak.Checked = value; }
        }
        
        public bool SecMsgBuiltInAuthBlob
        {
            get { return chkBuiltInAuthBlob.Checked; }
            set { chkBuiltInAuthBlob.Checked = value; }
        }

        /// <summary>
        /// Returns true without checking anything; the field checks live in GetMsgParameters.
        /// </summary>
        private bool ValidateMessage() {
            return true;
        }
        
        /// <summary>
        /// Checks each field in turn, shows an error and returns false at the first failure, and
        /// skips blank fields. It also rewrites the server ID and revoke list into normalised form.
        /// </summary>
        private bool GetMsgParameters() {
            // Validating the Server ID
            if (!string.IsNullOrWhiteSpace(SecMsgServerId)) {
                uint serverId;
                if (!QuasaliaUtil.Misc.ParseHex(SecMsgServerId, out serverId)) {
                    QuasaliaUtil.Msg.Error("Server ID not valid", "Device Parameters", MessageBoxButtons.OK);
                    return false;
                }
                // Example: "1A2B" becomes "0x1A2B"; the trim is applied only when the prefix is
                // added.
                if (!SecMsgServerId.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase)) {
                    SecMsgServerId = "0x" + SecMsgServerId.Trim(); // prefix the hexa identifier if is missing
                }
            }

            // Validate Device ESN
            if (!string.IsNullOrWhiteSpace(SecMsgDeviceESN)) {
                // Only the length is checked, exactly 20 characters; the content is not.
                if (SecMsgDeviceESN.Length != 20) {
                    QuasaliaUtil.Msg.Error("Device ESN not valid", "Device Parameters", MessageBoxButtons.OK);
                    return false;
                }
            }

            // Validating the redirected IPv4 address
            if (!string.IsNullOrWhiteSpace(SecMsgRedirectIp)) {
                try {
                    foreach (var redirectIp in SecMsgRedirectIp.Split(new[] {'|', ',', ';'}, StringSplitOptions.RemoveEmptyEntries)) {
                        IPAddress.Parse(redirectIp.Trim());
                    }
                }
                catch {
                    QuasaliaUtil.Msg.Error("IPv4 address not valid", "Device Parameters", MessageBoxButtons.OK);
                    return false;
                }
            }

            // Validating the redirected IPv6 address
            if (!string.IsNullOrWhiteSpace(SecMsgRedirectIP6)) {
                try {
                    foreach (var redirectIp6 in SecMsgRedirectIP6.Split(new[] {'|', ',', ';'}, StringSplitOptions.RemoveEmptyEntries)) {
                        IPAddress.Parse(redirectIp6.Trim());
                    }
                }
                catch {
                    QuasaliaUtil.Msg.Error("IPv6 address not valid", "Device Parameters", MessageBoxButtons.OK);
                    return false;
                }
            }

            // Secure Message Revoking Authority Shared Key ID Revoke List
            if (!string.IsNullOrWhiteSpace(txtRevKeyIds.Text)) {
                // A fresh list replaces any earlier one each time the text is non-blank.
                SecMsgRevokeList = new List<uint>();
                try {
                    // Space also separates IDs here, unlike the address fields.
                    var revokeList = txtRevKeyIds.Text.Split(new[] {';', ',', ' ', '|'}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var k in revokeList) {
                        // Any exception raised while parsing an entry is caught below and fails
                        // validation.
                        uint temp = QuasaliaUtil.Misc.ParseHex(k.Trim());
                        SecMsgRevokeList.Add(temp);
                    }
                }
                catch {
                    QuasaliaUtil.Msg.Error("Key ID format not valid", "Revoked Keys", MessageBoxButtons.OK);
                    return false;
                }
                // Writes the IDs back in canonical form, 8 uppercase hex digits each joined by
                // ';'. For example "1a, ff" becomes "0000001A;000000FF".
                string temp2 = "";
                foreach (var k in SecMsgRevokeList)
                    temp2 = temp2 + k.ToString("X8") + ";";
                if (temp2.EndsWith(";"))
                    temp2 = temp2.Substring(0, temp2.Length - 1);
                txtRevKeyIds.Text = temp2;
            }

            return true;
        }
        
        /// <summary>
        /// Fills the controls from the given section. Every field except the UUID comes from the
        /// INI, even when empty; the UUID source depends on the section and on deviceUuidChanged.
        /// </summary>
        private void LoadIniSettings(string section) {
            string serverId = iniFile.GetValue(section, "ServerId");
            string deviceEsn = iniFile.GetValue(section, "DeviceEsn");            
            string redirectURL = iniFile.GetValue(section, "RedirectUrl");
            string redirectIP = iniFile.GetValue(section, "RedirectIp4");
            string redirectIP6 = iniFile.GetValue(section, "RedirectIp6");
            string persistSak = iniFile.GetValue(section, "PersistSak");
            string builtInAuthBlob = iniFile.GetValue(section, "BuiltInAuthBlob");
            // By default the UUID already in the box is kept.
            string deviceUUID = SecMsgDeviceGUID;
            // On a default reset the stored default UUID is used. If the box shows a real firmware
            // UUID and the default differs, the user is asked: Yes marks a mismatch, No keeps the
            // firmware UUID.
            if (section == "ConfigurationDefaults") {
                deviceUUID = iniFile.GetValue(section, "DeviceUUID");
                if((FwStatusControl.DeviceUUID == Guid.Parse(SecMsgDeviceGUID)) && (BlankGUID != FwStatusControl.DeviceUUID) && (Guid.Empty != FwStatusControl.DeviceUUID) && (SecMsgDeviceGUID != deviceUUID)) {
                    if (MessageBox.Show(this.parentForm, "Resetting to the default Device UUID will cause a mismatch between the firmware and the configured Device UUID.\r\n\r\nAre you sure you want to reset the Device UUID?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                        deviceUuidChanged = true;
                        setUuidMismatched(true);
                    } else {
                        deviceUUID = FwStatusControl.DeviceUUID.ToString();
                    }
                }
            } else if (!deviceUuidChanged && (BlankGUID != FwStatusControl.DeviceUUID)) {
                deviceUUID = FwStatusControl.DeviceUUID.ToString();
            }
            SecMsgDeviceGUID = deviceUUID;
            SecMsgDeviceESN = deviceEsn;
            SecMsgRedirectIp = redirectIP;
            SecMsgRedirectIP6 = redirectIP6;
            SecMsgRedirectURL = redirectURL;
            SecMsgServerId = serverId;
            
            // Set defaults if empty
            if (string.IsNullOrEmpty(persistSak)) persistSak = "True";
            // Missing boolean keys default to checked, matching the designer's initial state.
            if (string.IsNullOrEmpty(builtInAuthBlob)) builtInAuthBlob = "True";
            
            // Parse and set values
            bool persist;
            if (bool.TryParse(persistSak, out persist)) {
                SecMsgPersistSak = persist;
            } else {
                // An unparsable value is logged and the checkbox keeps its current state.
                QuasaliaUtil.Log.New("Failed to parse PersistSak from INI, {0} is not a valid boolean value", persistSak);
            }
            
            bool builtIn;
            if (bool.TryParse(builtInAuthBlob, out builtIn)) {
                SecMsgBuiltInAuthBlob = builtIn;
            } else {
                QuasaliaUtil.Log.New("Failed to parse BuiltInAuthBlob from INI, {0} is not a valid boolean value", builtInAuthBlob);
            }
        }
        
        /// <summary>
        /// The Device UUID is not saved. Revoke keys always go to the fixed "RevokeAuthKey"
        /// section, whatever section is passed.
        /// </summary>
        private void SaveIniSettings(string section) {
            iniFile.SetValue(section, "ServerId", SecMsgServerId);
            iniFile.SetValue(section, "DeviceEsn", SecMsgDeviceESN);
            iniFile.SetValue(section, "RedirectIp4", SecMsgRedirectIp);
            iniFile.SetValue(section, "RedirectIp6", SecMsgRedirectIP6);
            iniFile.SetValue(section, "RedirectUrl", SecMsgRedirectURL);
            iniFile.SetValue(section, "PersistSak", SecMsgPersistSak.ToString());
            iniFile.SetValue(section, "BuiltInAuthBlob", SecMsgBuiltInAuthBlob.ToString());
            iniFile.SetValue("RevokeAuthKey", "RevokeKeys", txtRevKeyIds.Text);
        }
        
        /// <summary>
        /// Loads the defaults and persists them at once, without running GetMsgParameters.
        /// </summary>
        public void LoadDefaults() {
            LoadIniSettings("ConfigurationDefaults");
            SaveIniSettings("Configuration");
        }

        private void SecMsgDevice_Validating(object sender, CancelEventArgs e) {
            // Cancelling keeps focus in the control and sets ValidationFailed so the next Enter
            // does not reload.
            if (!GetMsgParameters()) {
                e.Cancel = true;
                this.ValidationFailed = true;
            }
        }

        private void SecMsgDevice_Validated(object sender, EventArgs e) {
            // parentForm is assigned in the Enter handler; cancelling the dialog discards edits by
            // not saving.
            if (parentForm.DialogResult == DialogResult.Cancel) {
                return;
            }
            
            SaveIniSettings("Configuration");
            this.ValidationFailed = false;
        }
        
        /// <summary>
        /// Marks the UUID box as differing from the firmware (red text plus tooltip) or clears the
        /// mark (black text, no tooltip).
        /// </summary>
        private void setUuidMismatched(bool mismatched) {
            if (mismatched) {
                txtSecureMsgDeviceUUID.ForeColor = System.Drawing.Color.Red;
                txtSecureMsgDeviceUUID.BackColor = txtSecureMsgDeviceUUID.BackColor;
                toolTip.SetToolTip(txtSecureMsgDeviceUUID, "Firmware UUID does not match configured UUID");
            } else {
                txtSecureMsgDeviceUUID.ForeColor = System.Drawing.Color.Black;
                txtSecureMsgDeviceUUID.BackColor = txtSecureMsgDeviceUUID.BackColor;
                toolTip.SetToolTip(txtSecureMsgDeviceUUID, null);
            }
        }

        private void btnGenUUID_Click(object sender, EventArgs e) {
            // The warning appears only when the box currently shows a real firmware UUID;
            // declining leaves the box unchanged.
            if ((Guid.Empty != FwStatusControl.DeviceUUID) && (BlankGUID != FwStatusControl.DeviceUUID) && (FwStatusControl.DeviceUUID == Guid.Parse(txtSecureMsgDeviceUUID.Text))) {
                DialogResult result = MessageBox.Show(this.parentForm, "Generating a new Device UUID while one is already set in firmware may result in rejected messages and errors!\r\n\r\nAre you sure you want to contine?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (DialogResult.Yes != result) {
                    return;
                }
                setUuidMismatched(true);
            }
            txtSecureMsgDeviceUUID.Text = Guid.NewGuid().ToString();
            deviceUuidChanged = true;
        }

        private void btnClearUUID_Click(object sender, EventArgs e) {
            if ((Guid.Empty != FwStatusControl.DeviceUUID) && (BlankGUID != FwStatusControl.DeviceUUID) && (FwStatusControl.DeviceUUID == Guid.Parse(txtSecureMsgDeviceUUID.Text))) {
                DialogResult result = MessageBox.Show(this.parentForm, "Clearing the Device UUID while one is set in firmware may result in rejected messages and errors!\r\n\r\nAre you sure you want to contine?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (DialogResult.Yes != result) {
                    return;
                }
                setUuidMismatched(true);
            }
            // new Guid() equals Guid.Empty, so the box shows the all-zero UUID.
            txtSecureMsgDeviceUUID.Text = new Guid().ToString();
            deviceUuidChanged = true;
        }

        /// <summary>
        /// Restores the firmware UUID and clears the flag, so later "Configuration" loads follow
        /// the firmware again.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e) {
            txtSecureMsgDeviceUUID.Text = FwStatusControl.DeviceUUID.ToString();
            setUuidMismatched(false);
            deviceUuidChanged = false;
        }
    }
}
