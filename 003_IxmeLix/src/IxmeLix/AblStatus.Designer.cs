namespace IxmeLix
    {
    partial class AblStatus
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            this.btnSend = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmbAblMsgType = new System.Windows.Forms.ComboBox();
            this.btnConfigure = new System.Windows.Forms.Button();
            this.chkShowEncrypted = new System.Windows.Forms.CheckBox();
            this.chkShowHex = new System.Windows.Forms.CheckBox();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.txtEncType = new System.Windows.Forms.TextBox();
            this.grpMessage = new System.Windows.Forms.GroupBox();
            this.grpPcrs = new System.Windows.Forms.GroupBox();
            this.lvDekPcrs = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lvDkPcrs = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.AblStatusInfo = new InfoTabs();
            this.btnStartEmulator = new System.Windows.Forms.Button();
            this.grpMessage.SuspendLayout();
            this.grpPcrs.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.Location = new System.Drawing.Point(87, 86);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(69, 24);
            this.btnSend.TabIndex = 303;
            this.btnSend.Text = "Send";
            this.toolTip1.SetToolTip(this.btnSend, "Write the message to the selected message mailbox");
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // cmbAblMsgType
            // 
            this.cmbAblMsgType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAblMsgType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAblMsgType.FormattingEnabled = true;
            this.cmbAblMsgType.Location = new System.Drawing.Point(6, 22);
            this.cmbAblMsgType.Name = "cmbAblMsgType";
            this.cmbAblMsgType.Size = new System.Drawing.Size(150, 23);
            this.cmbAblMsgType.TabIndex = 300;
            this.toolTip1.SetToolTip(this.cmbAblMsgType, "ABL Message type selection.");
            this.cmbAblMsgType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // btnConfigure
            // 
            this.btnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfigure.Location = new System.Drawing.Point(6, 86);
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Size = new System.Drawing.Size(75, 24);
            this.btnConfigure.TabIndex = 302;
            this.btnConfigure.Text = "Configure";
            this.btnConfigure.UseVisualStyleBackColor = true;
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            // 
            // chkShowEncrypted
            // 
            this.chkShowEncrypted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowEncrypted.AutoSize = true;
            this.chkShowEncrypted.Location = new System.Drawing.Point(608, 6);
            this.chkShowEncrypted.Name = "chkShowEncrypted";
            this.chkShowEncrypted.Size = new System.Drawing.Size(111, 19);
            this.chkShowEncrypted.TabIndex = 100;
            this.chkShowEncrypted.Text = "Show Encrypted";
            this.chkShowEncrypted.UseVisualStyleBackColor = true;
            // 
            // chkShowHex
            // 
            this.chkShowHex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowHex.AutoSize = true;
            this.chkShowHex.Location = new System.Drawing.Point(608, 31);
            this.chkShowHex.Name = "chkShowHex";
            this.chkShowHex.Size = new System.Drawing.Size(78, 19);
            this.chkShowHex.TabIndex = 101;
            this.chkShowHex.Text = "Show Hex";
            this.chkShowHex.UseVisualStyleBackColor = true;
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.AutoSize = true;
            this.chkEncrypt.Location = new System.Drawing.Point(6, 52);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.Size = new System.Drawing.Size(66, 19);
            this.chkEncrypt.TabIndex = 301;
            this.chkEncrypt.Text = "Encrypt";
            this.chkEncrypt.UseVisualStyleBackColor = true;
            // 
            // txtEncType
            // 
            this.txtEncType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEncType.Location = new System.Drawing.Point(87, 50);
            this.txtEncType.Name = "txtEncType";
            this.txtEncType.ReadOnly = true;
            this.txtEncType.Size = new System.Drawing.Size(69, 23);
            this.txtEncType.TabIndex = 67;
            // 
            // grpMessage
            // 
            this.grpMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMessage.Controls.Add(this.btnConfigure);
            this.grpMessage.Controls.Add(this.txtEncType);
            this.grpMessage.Controls.Add(this.btnSend);
            this.grpMessage.Controls.Add(this.chkEncrypt);
            this.grpMessage.Controls.Add(this.cmbAblMsgType);
            this.grpMessage.Location = new System.Drawing.Point(605, 293);
            this.grpMessage.Name = "grpMessage";
            this.grpMessage.Size = new System.Drawing.Size(162, 116);
            this.grpMessage.TabIndex = 68;
            this.grpMessage.TabStop = false;
            this.grpMessage.Text = "Message";
            // 
            // grpPcrs
            // 
            this.grpPcrs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPcrs.Controls.Add(this.lvDekPcrs);
            this.grpPcrs.Controls.Add(this.lvDkPcrs);
            this.grpPcrs.Location = new System.Drawing.Point(605, 56);
            this.grpPcrs.Name = "grpPcrs";
            this.grpPcrs.Size = new System.Drawing.Size(162, 188);
            this.grpPcrs.TabIndex = 69;
            this.grpPcrs.TabStop = false;
            this.grpPcrs.Text = "PCRs";
            // 
            // lvDekPcrs
            // 
            this.lvDekPcrs.AutoArrange = false;
            this.lvDekPcrs.CheckBoxes = true;
            this.lvDekPcrs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lvDekPcrs.GridLines = true;
            this.lvDekPcrs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDekPcrs.HideSelection = false;
            this.lvDekPcrs.Location = new System.Drawing.Point(87, 22);
            this.lvDekPcrs.Name = "lvDekPcrs";
            this.lvDekPcrs.ShowItemToolTips = true;
            this.lvDekPcrs.Size = new System.Drawing.Size(69, 159);
            this.lvDekPcrs.TabIndex = 203;
            this.lvDekPcrs.UseCompatibleStateImageBehavior = false;
            this.lvDekPcrs.View = System.Windows.Forms.View.Details;
            this.lvDekPcrs.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvPcrs_ItemChecked);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "PCRs";
            this.columnHeader2.Width = 65;
            // 
            // lvDkPcrs
            // 
            this.lvDkPcrs.AutoArrange = false;
            this.lvDkPcrs.CheckBoxes = true;
            this.lvDkPcrs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvDkPcrs.GridLines = true;
            this.lvDkPcrs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDkPcrs.HideSelection = false;
            this.lvDkPcrs.Location = new System.Drawing.Point(6, 22);
            this.lvDkPcrs.Name = "lvDkPcrs";
            this.lvDkPcrs.ShowItemToolTips = true;
            this.lvDkPcrs.Size = new System.Drawing.Size(69, 159);
            this.lvDkPcrs.TabIndex = 202;
            this.lvDkPcrs.UseCompatibleStateImageBehavior = false;
            this.lvDkPcrs.View = System.Windows.Forms.View.Details;
            this.lvDkPcrs.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvPcrs_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "PCRs";
            this.columnHeader1.Width = 65;
            // 
            // AblStatusInfo
            // 
            this.AblStatusInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AblStatusInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AblStatusInfo.Location = new System.Drawing.Point(6, 6);
            this.AblStatusInfo.Name = "infoTabs1";
            this.AblStatusInfo.Size = new System.Drawing.Size(593, 433);
            this.AblStatusInfo.TabIndex = 62;
            // 
            // btnStartEmulator
            // 
            this.btnStartEmulator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartEmulator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnStartEmulator.Location = new System.Drawing.Point(661, 415);
            this.btnStartEmulator.Name = "btnStartEmulator";
            this.btnStartEmulator.Size = new System.Drawing.Size(100, 24);
            this.btnStartEmulator.TabIndex = 102;
            this.btnStartEmulator.Text = "Start Emulator";
            this.btnStartEmulator.UseVisualStyleBackColor = true;
            this.btnStartEmulator.Click += new System.EventHandler(this.btnStartEmulator_Click);
            // 
            // AblStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnStartEmulator);
            this.Controls.Add(this.grpPcrs);
            this.Controls.Add(this.grpMessage);
            this.Controls.Add(this.chkShowHex);
            this.Controls.Add(this.chkShowEncrypted);
            this.Controls.Add(this.AblStatusInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AblStatus";
            this.Size = new System.Drawing.Size(770, 442);
            this.Load += new System.EventHandler(this.AblStatus_Load);
            this.Enter += new System.EventHandler(this.AblStatus_Enter);
            this.grpMessage.ResumeLayout(false);
            this.grpMessage.PerformLayout();
            this.grpPcrs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox cmbAblMsgType;
        private InfoTabs AblStatusInfo;
        private System.Windows.Forms.Button btnConfigure;
        private System.Windows.Forms.CheckBox chkShowEncrypted;
        private System.Windows.Forms.CheckBox chkShowHex;
        private System.Windows.Forms.CheckBox chkEncrypt;
        private System.Windows.Forms.TextBox txtEncType;
        private System.Windows.Forms.GroupBox grpMessage;
        private System.Windows.Forms.GroupBox grpPcrs;
        private System.Windows.Forms.ListView lvDkPcrs;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView lvDekPcrs;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnStartEmulator;
        }
    }
