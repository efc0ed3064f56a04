using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;
using Newtonsoft.Json;
using CydaVan;
using System.Net.Http;

namespace ServerEmulator2
{
    partial class SecMsgDevice
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.chkBuiltInAuthBlob = new System.Windows.Forms.CheckBox();
            this.chkPersistentSak = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnGenUUID = new System.Windows.Forms.Button();
            this.btnClearUUID = new System.Windows.Forms.Button();
            this.lblDeviceESNMsg = new System.Windows.Forms.Label();
            this.txtSecureMsgRedirectIP6 = new System.Windows.Forms.TextBox();
            this.txtSecureMsgRedirectURL = new System.Windows.Forms.TextBox();
            this.txtSecureMsgRedirectIP = new System.Windows.Forms.TextBox();
            this.txtSecureMsgServerId = new System.Windows.Forms.TextBox();
            this.txtSecureMsgDeviceUUID = new System.Windows.Forms.TextBox();
            this.txtSecureMsgDeviceESN = new System.Windows.Forms.TextBox();
            this.lblRedirectIPv6Mgs = new System.Windows.Forms.Label();
            this.lblRedirectURLMsg = new System.Windows.Forms.Label();
            this.lblRedirectIdMsg = new System.Windows.Forms.Label();
            this.lblServerIdMsg = new System.Windows.Forms.Label();
            this.lblDeviceUUIDMsg = new System.Windows.Forms.Label();
            this.txtRevKeyIds = new System.Windows.Forms.TextBox();
            this.lblRevKeyId = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkBuiltInAuthBlob
            // 
            this.chkBuiltInAuthBlob.AutoSize = true;
            this.chkBuiltInAuthBlob.Checked = true;
            this.chkBuiltInAuthBlob.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuiltInAuthBlob.Location = new System.Drawing.Point(435, 97);
            this.chkBuiltInAuthBlob.Name = "chkBuiltInAuthBlob";
            this.chkBuiltInAuthBlob.Size = new System.Drawing.Size(118, 19);
            this.chkBuiltInAuthBlob.TabIndex = 82;
            this.chkBuiltInAuthBlob.Text = "Built-In AuthBlob";
            this.chkBuiltInAuthBlob.UseVisualStyleBackColor = true;
            // 
            // chkPersistentSak
            // 
            this.chkPersistentSak.AutoSize = true;
            this.chkPersistentSak.Checked = true;
            this.chkPersistentSak.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPersistentSak.Location = new System.Drawing.Point(435, 70);
            this.chkPersistentSak.Name = "chkPersistentSak";
            this.chkPersistentSak.Size = new System.Drawing.Size(101, 19);
            this.chkPersistentSak.TabIndex = 80;
            this.chkPersistentSak.Text = "Persistent SAK";
            this.chkPersistentSak.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(5, 60);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(740, 1);
            this.label1.TabIndex = 68;
            this.label1.Text = "label1";
            // 
            // btnGenUUID
            // 
            this.btnGenUUID.Location = new System.Drawing.Point(423, 31);
            this.btnGenUUID.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenUUID.Name = "btnGenUUID";
            this.btnGenUUID.Size = new System.Drawing.Size(95, 24);
            this.btnGenUUID.TabIndex = 66;
            this.btnGenUUID.Text = "Generate UUID";
            this.btnGenUUID.UseVisualStyleBackColor = true;
            this.btnGenUUID.Click += new System.EventHandler(this.btnGenUUID_Click);
            // 
            // btnClearUUID
            // 
            this.btnClearUUID.Location = new System.Drawing.Point(522, 31);
            this.btnClearUUID.Margin = new System.Windows.Forms.Padding(2);
            this.btnClearUUID.Name = "btnClearUUID";
            this.btnClearUUID.Size = new System.Drawing.Size(95, 24);
            this.btnClearUUID.TabIndex = 67;
            this.btnClearUUID.Text = "Clear UUID";
            this.btnClearUUID.UseVisualStyleBackColor = true;
            this.btnClearUUID.Click += new System.EventHandler(this.btnClearUUID_Click);
            // 
            // lblDeviceESNMsg
            // 
            this.lblDeviceESNMsg.AutoSize = true;
            this.lblDeviceESNMsg.Location = new System.Drawing.Point(5, 7);
            this.lblDeviceESNMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDeviceESNMsg.Name = "lblDeviceESNMsg";
            this.lblDeviceESNMsg.Size = new System.Drawing.Size(66, 15);
            this.lblDeviceESNMsg.TabIndex = 54;
            this.lblDeviceESNMsg.Text = "Device ESN";
            this.lblDeviceESNMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSecureMsgRedirectIP6
            // 
            this.txtSecureMsgRedirectIP6.Location = new System.Drawing.Point(139, 149);
            this.txtSecureMsgRedirectIP6.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgRedirectIP6.Name = "txtSecureMsgRedirectIP6";
            this.txtSecureMsgRedirectIP6.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgRedirectIP6.TabIndex = 76;
            this.txtSecureMsgRedirectIP6.Text = "2001:0db8:85a3:0000:0000:8a2e:0370:7334";
            this.txtSecureMsgRedirectIP6.Visible = false;
            // 
            // txtSecureMsgRedirectURL
            // 
            this.txtSecureMsgRedirectURL.Location = new System.Drawing.Point(139, 122);
            this.txtSecureMsgRedirectURL.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgRedirectURL.Name = "txtSecureMsgRedirectURL";
            this.txtSecureMsgRedirectURL.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgRedirectURL.TabIndex = 74;
            // 
            // txtSecureMsgRedirectIP
            // 
            this.txtSecureMsgRedirectIP.Location = new System.Drawing.Point(139, 95);
            this.txtSecureMsgRedirectIP.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgRedirectIP.Name = "txtSecureMsgRedirectIP";
            this.txtSecureMsgRedirectIP.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgRedirectIP.TabIndex = 72;
            // 
            // txtSecureMsgServerId
            // 
            this.txtSecureMsgServerId.Location = new System.Drawing.Point(139, 68);
            this.txtSecureMsgServerId.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgServerId.Name = "txtSecureMsgServerId";
            this.txtSecureMsgServerId.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgServerId.TabIndex = 70;
            // 
            // txtSecureMsgDeviceUUID
            // 
            this.txtSecureMsgDeviceUUID.Location = new System.Drawing.Point(139, 31);
            this.txtSecureMsgDeviceUUID.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgDeviceUUID.Multiline = true;
            this.txtSecureMsgDeviceUUID.Name = "txtSecureMsgDeviceUUID";
            this.txtSecureMsgDeviceUUID.ReadOnly = true;
            this.txtSecureMsgDeviceUUID.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgDeviceUUID.TabIndex = 61;
            this.txtSecureMsgDeviceUUID.Text = "00000000-0000-0000-0000-000000000000";
            // 
            // txtSecureMsgDeviceESN
            // 
            this.txtSecureMsgDeviceESN.Location = new System.Drawing.Point(139, 4);
            this.txtSecureMsgDeviceESN.Margin = new System.Windows.Forms.Padding(2);
            this.txtSecureMsgDeviceESN.MaxLength = 20;
            this.txtSecureMsgDeviceESN.Name = "txtSecureMsgDeviceESN";
            this.txtSecureMsgDeviceESN.Size = new System.Drawing.Size(280, 23);
            this.txtSecureMsgDeviceESN.TabIndex = 60;
            this.txtSecureMsgDeviceESN.Text = "00000000000000000000";
            // 
            // lblRedirectIPv6Mgs
            // 
            this.lblRedirectIPv6Mgs.AutoSize = true;
            this.lblRedirectIPv6Mgs.Location = new System.Drawing.Point(5, 152);
            this.lblRedirectIPv6Mgs.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRedirectIPv6Mgs.Name = "lblRedirectIPv6Mgs";
            this.lblRedirectIPv6Mgs.Size = new System.Drawing.Size(75, 15);
            this.lblRedirectIPv6Mgs.TabIndex = 59;
            this.lblRedirectIPv6Mgs.Text = "Redirect IPv6";
            this.lblRedirectIPv6Mgs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRedirectIPv6Mgs.Visible = false;
            // 
            // lblRedirectURLMsg
            // 
            this.lblRedirectURLMsg.AutoSize = true;
            this.lblRedirectURLMsg.Location = new System.Drawing.Point(5, 125);
            this.lblRedirectURLMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRedirectURLMsg.Name = "lblRedirectURLMsg";
            this.lblRedirectURLMsg.Size = new System.Drawing.Size(74, 15);
            this.lblRedirectURLMsg.TabIndex = 58;
            this.lblRedirectURLMsg.Text = "Redirect URL";
            this.lblRedirectURLMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRedirectIdMsg
            // 
            this.lblRedirectIdMsg.AutoSize = true;
            this.lblRedirectIdMsg.Location = new System.Drawing.Point(5, 97);
            this.lblRedirectIdMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRedirectIdMsg.Name = "lblRedirectIdMsg";
            this.lblRedirectIdMsg.Size = new System.Drawing.Size(63, 15);
            this.lblRedirectIdMsg.TabIndex = 57;
            this.lblRedirectIdMsg.Text = "Redirect IP";
            this.lblRedirectIdMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblServerIdMsg
            // 
            this.lblServerIdMsg.AutoSize = true;
            this.lblServerIdMsg.Location = new System.Drawing.Point(5, 71);
            this.lblServerIdMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblServerIdMsg.Name = "lblServerIdMsg";
            this.lblServerIdMsg.Size = new System.Drawing.Size(84, 15);
            this.lblServerIdMsg.TabIndex = 56;
            this.lblServerIdMsg.Text = "Server Id (Hex)";
            this.lblServerIdMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDeviceUUIDMsg
            // 
            this.lblDeviceUUIDMsg.AutoSize = true;
            this.lblDeviceUUIDMsg.Location = new System.Drawing.Point(5, 34);
            this.lblDeviceUUIDMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDeviceUUIDMsg.Name = "lblDeviceUUIDMsg";
            this.lblDeviceUUIDMsg.Size = new System.Drawing.Size(72, 15);
            this.lblDeviceUUIDMsg.TabIndex = 55;
            this.lblDeviceUUIDMsg.Text = "Device UUID";
            this.lblDeviceUUIDMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRevKeyIds
            // 
            this.txtRevKeyIds.Location = new System.Drawing.Point(139, 176);
            this.txtRevKeyIds.Margin = new System.Windows.Forms.Padding(2);
            this.txtRevKeyIds.Name = "txtRevKeyIds";
            this.txtRevKeyIds.Size = new System.Drawing.Size(526, 23);
            this.txtRevKeyIds.TabIndex = 84;
            // 
            // lblRevKeyId
            // 
            this.lblRevKeyId.AutoSize = true;
            this.lblRevKeyId.Location = new System.Drawing.Point(5, 179);
            this.lblRevKeyId.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRevKeyId.Name = "lblRevKeyId";
            this.lblRevKeyId.Size = new System.Drawing.Size(86, 15);
            this.lblRevKeyId.TabIndex = 83;
            this.lblRevKeyId.Text = "Revoke Key IDs";
            this.lblRevKeyId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(621, 31);
            this.btnReset.Margin = new System.Windows.Forms.Padding(2);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(95, 24);
            this.btnReset.TabIndex = 85;
            this.btnReset.Text = "Reset to Device";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // SecMsgDevice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.txtRevKeyIds);
            this.Controls.Add(this.lblRevKeyId);
            this.Controls.Add(this.chkBuiltInAuthBlob);
            this.Controls.Add(this.chkPersistentSak);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGenUUID);
            this.Controls.Add(this.btnClearUUID);
            this.Controls.Add(this.lblDeviceESNMsg);
            this.Controls.Add(this.txtSecureMsgRedirectIP6);
            this.Controls.Add(this.txtSecureMsgRedirectURL);
            this.Controls.Add(this.txtSecureMsgRedirectIP);
            this.Controls.Add(this.txtSecureMsgServerId);
            this.Controls.Add(this.txtSecureMsgDeviceUUID);
            this.Controls.Add(this.txtSecureMsgDeviceESN);
            this.Controls.Add(this.lblRedirectIPv6Mgs);
            this.Controls.Add(this.lblRedirectURLMsg);
            this.Controls.Add(this.lblRedirectIdMsg);
            this.Controls.Add(this.lblServerIdMsg);
            this.Controls.Add(this.lblDeviceUUIDMsg);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "SecMsgDevice";
            this.Size = new System.Drawing.Size(750, 380);
            this.Tag = "";
            this.Enter += new System.EventHandler(this.SecMsgDevice_Enter);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.SecMsgDevice_Validating);
            this.Validated += new System.EventHandler(this.SecMsgDevice_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SecMsgDevice_Enter(object sender, EventArgs e) {
            parentForm = this.ParentForm as SecMsgConfigForm;
            if (FwStatusControl.SelMsgType == QuasaliaMessageType.FactoryActivate) {
                lblRevKeyId.Visible = true;
                txtRevKeyIds.Visible = true;
                txtRevKeyIds.Text = iniFile.GetValue("RevokeAuthKey", "RevokeKeys");
            } else {
                lblRevKeyId.Visible = false;
                txtRevKeyIds.Visible = false;
            }
            if (parentForm != null) {
                parentForm.ActionLoadDefaults = LoadDefaults;
            }
            if (ValidationFailed) {
                ValidationFailed = false;
                return;
            } else {
                LoadIniSettings("Configuration");
            }
        }

        #endregion

        private CheckBox chkBuiltInAuthBlob;
        private CheckBox chkPersistentSak;
        private Label label1;
        private Button btnGenUUID;
        private Button btnClearUUID;
        private Label lblDeviceESNMsg;
        private TextBox txtSecureMsgRedirectIP6;
        private TextBox txtSecureMsgRedirectURL;
        private TextBox txtSecureMsgRedirectIP;
        private TextBox txtSecureMsgServerId;
        private TextBox txtSecureMsgDeviceUUID;
        private TextBox txtSecureMsgDeviceESN;
        private Label lblRedirectIPv6Mgs;
        private Label lblRedirectURLMsg;
        private Label lblRedirectIdMsg;
        private Label lblServerIdMsg;
        private Label lblDeviceUUIDMsg;
        public TextBox txtRevKeyIds;
        private Label lblRevKeyId;
        private Button btnReset;
        private ToolTip toolTip;
    }
}
