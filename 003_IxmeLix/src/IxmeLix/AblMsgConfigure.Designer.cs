namespace IxmeLix
{
	partial class AblMsgConfigure
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnGenActionUID = new System.Windows.Forms.Button();
			this.btnClearActionUID = new System.Windows.Forms.Button();
			this.txtActionUid = new System.Windows.Forms.TextBox();
			this.lblDeviceUUIDMsg = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblPayload = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.txtSelectFile = new System.Windows.Forms.TextBox();
			this.chkFileHasHeader = new System.Windows.Forms.CheckBox();
			this.pnlPayloadFile = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.chkAutoUid = new System.Windows.Forms.CheckBox();
			this.chkIncludeManifest = new System.Windows.Forms.CheckBox();
			this.grpAuthCode = new System.Windows.Forms.GroupBox();
			this.chkBase64 = new System.Windows.Forms.CheckBox();
			this.txtIterations = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.txtSalt = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.lblPasscode = new System.Windows.Forms.Label();
			this.txtPasscode = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtPasscodeTimeout = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPasscodeAttemps = new System.Windows.Forms.TextBox();
			this.txtHotkeyTimeout = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtHotkeyUnicodeChar = new System.Windows.Forms.TextBox();
			this.txtHotkeyScanCode = new System.Windows.Forms.TextBox();
			this.grpConfigure = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAblMinVersion = new System.Windows.Forms.TextBox();
			this.txtConfigureFlags = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.grpRescueKey = new System.Windows.Forms.GroupBox();
			this.chkManualRescueKey = new System.Windows.Forms.CheckBox();
			this.txtRescueKey = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.grpFwNetServer = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label19 = new System.Windows.Forms.Label();
			this.textBox4 = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.textBox6 = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.txtFwNetBaseUrl = new System.Windows.Forms.TextBox();
			this.grpLoadedImage = new System.Windows.Forms.GroupBox();
			this.txtLoadImgLocations = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txtLoadImgArgs = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtLoadImgExec = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtLoadImgHash = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.txtLoadImgFlags = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.grpWriteUefiVars = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.grpUbgConfig = new System.Windows.Forms.GroupBox();
			this.label23 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.txtUbgReboots = new System.Windows.Forms.TextBox();
			this.cmbUbgAction = new System.Windows.Forms.ComboBox();
			this.pnlPayloadFile.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.grpAuthCode.SuspendLayout();
			this.grpConfigure.SuspendLayout();
			this.grpRescueKey.SuspendLayout();
			this.grpFwNetServer.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grpLoadedImage.SuspendLayout();
			this.grpWriteUefiVars.SuspendLayout();
			this.grpUbgConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnGenActionUID
			// 
			this.btnGenActionUID.Location = new System.Drawing.Point(323, 1);
			this.btnGenActionUID.Margin = new System.Windows.Forms.Padding(2);
			this.btnGenActionUID.Name = "btnGenActionUID";
			this.btnGenActionUID.Size = new System.Drawing.Size(95, 24);
			this.btnGenActionUID.TabIndex = 66;
			this.btnGenActionUID.Text = "Generate UID";
			this.btnGenActionUID.UseVisualStyleBackColor = true;
			this.btnGenActionUID.Click += new System.EventHandler(this.btnGenActionUid_Click);
			// 
			// btnClearActionUID
			// 
			this.btnClearActionUID.Location = new System.Drawing.Point(425, 0);
			this.btnClearActionUID.Margin = new System.Windows.Forms.Padding(2);
			this.btnClearActionUID.Name = "btnClearActionUID";
			this.btnClearActionUID.Size = new System.Drawing.Size(95, 24);
			this.btnClearActionUID.TabIndex = 67;
			this.btnClearActionUID.Text = "Clear UID";
			this.btnClearActionUID.UseVisualStyleBackColor = true;
			this.btnClearActionUID.Click += new System.EventHandler(this.btnClearActionUid_Click);
			// 
			// txtActionUid
			// 
			this.txtActionUid.Location = new System.Drawing.Point(77, 2);
			this.txtActionUid.Margin = new System.Windows.Forms.Padding(2);
			this.txtActionUid.Multiline = true;
			this.txtActionUid.Name = "txtActionUid";
			this.txtActionUid.ReadOnly = true;
			this.txtActionUid.Size = new System.Drawing.Size(242, 23);
			this.txtActionUid.TabIndex = 61;
			this.txtActionUid.Text = "00000000-0000-0000-0000-000000000000";
			// 
			// lblDeviceUUIDMsg
			// 
			this.lblDeviceUUIDMsg.AutoSize = true;
			this.lblDeviceUUIDMsg.Location = new System.Drawing.Point(7, 5);
			this.lblDeviceUUIDMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblDeviceUUIDMsg.Name = "lblDeviceUUIDMsg";
			this.lblDeviceUUIDMsg.Size = new System.Drawing.Size(64, 15);
			this.lblDeviceUUIDMsg.TabIndex = 55;
			this.lblDeviceUUIDMsg.Text = "Action UID";
			this.lblDeviceUUIDMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPayload
			// 
			this.lblPayload.AutoSize = true;
			this.lblPayload.Location = new System.Drawing.Point(3, 10);
			this.lblPayload.Name = "lblPayload";
			this.lblPayload.Size = new System.Drawing.Size(52, 15);
			this.lblPayload.TabIndex = 88;
			this.lblPayload.Text = "Payload:";
			// 
			// btnSelect
			// 
			this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelect.Location = new System.Drawing.Point(520, 4);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(75, 24);
			this.btnSelect.TabIndex = 87;
			this.btnSelect.Text = "Browse";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// txtSelectFile
			// 
			this.txtSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSelectFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.txtSelectFile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtSelectFile.Location = new System.Drawing.Point(61, 5);
			this.txtSelectFile.Name = "txtSelectFile";
			this.txtSelectFile.Size = new System.Drawing.Size(453, 23);
			this.txtSelectFile.TabIndex = 86;
			this.txtSelectFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelectFile_KeyDown);
			// 
			// chkFileHasHeader
			// 
			this.chkFileHasHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkFileHasHeader.AutoSize = true;
			this.chkFileHasHeader.Location = new System.Drawing.Point(606, 7);
			this.chkFileHasHeader.Name = "chkFileHasHeader";
			this.chkFileHasHeader.Size = new System.Drawing.Size(108, 19);
			this.chkFileHasHeader.TabIndex = 89;
			this.chkFileHasHeader.Text = "File Has Header";
			this.chkFileHasHeader.UseVisualStyleBackColor = true;
			// 
			// pnlPayloadFile
			// 
			this.pnlPayloadFile.Controls.Add(this.lblPayload);
			this.pnlPayloadFile.Controls.Add(this.chkFileHasHeader);
			this.pnlPayloadFile.Controls.Add(this.txtSelectFile);
			this.pnlPayloadFile.Controls.Add(this.btnSelect);
			this.pnlPayloadFile.Location = new System.Drawing.Point(3, 28);
			this.pnlPayloadFile.Name = "pnlPayloadFile";
			this.pnlPayloadFile.Size = new System.Drawing.Size(726, 33);
			this.pnlPayloadFile.TabIndex = 90;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.chkAutoUid);
			this.flowLayoutPanel1.Controls.Add(this.chkIncludeManifest);
			this.flowLayoutPanel1.Controls.Add(this.pnlPayloadFile);
			this.flowLayoutPanel1.Controls.Add(this.grpAuthCode);
			this.flowLayoutPanel1.Controls.Add(this.grpConfigure);
			this.flowLayoutPanel1.Controls.Add(this.grpRescueKey);
			this.flowLayoutPanel1.Controls.Add(this.grpFwNetServer);
			this.flowLayoutPanel1.Controls.Add(this.grpLoadedImage);
			this.flowLayoutPanel1.Controls.Add(this.grpWriteUefiVars);
			this.flowLayoutPanel1.Controls.Add(this.grpUbgConfig);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(7, 30);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(735, 666);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// chkAutoUid
			// 
			this.chkAutoUid.Checked = true;
			this.chkAutoUid.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAutoUid.Location = new System.Drawing.Point(3, 3);
			this.chkAutoUid.Name = "chkAutoUid";
			this.chkAutoUid.Size = new System.Drawing.Size(359, 19);
			this.chkAutoUid.TabIndex = 92;
			this.chkAutoUid.Text = "Auto Generate UID";
			this.chkAutoUid.UseVisualStyleBackColor = true;
			// 
			// chkIncludeManifest
			// 
			this.chkIncludeManifest.Location = new System.Drawing.Point(368, 3);
			this.chkIncludeManifest.Name = "chkIncludeManifest";
			this.chkIncludeManifest.Size = new System.Drawing.Size(358, 19);
			this.chkIncludeManifest.TabIndex = 197;
			this.chkIncludeManifest.Text = "Include Feature Manifest";
			this.chkIncludeManifest.UseVisualStyleBackColor = true;
			// 
			// grpAuthCode
			// 
			this.grpAuthCode.Controls.Add(this.chkBase64);
			this.grpAuthCode.Controls.Add(this.txtIterations);
			this.grpAuthCode.Controls.Add(this.label15);
			this.grpAuthCode.Controls.Add(this.txtSalt);
			this.grpAuthCode.Controls.Add(this.label14);
			this.grpAuthCode.Controls.Add(this.lblPasscode);
			this.grpAuthCode.Controls.Add(this.txtPasscode);
			this.grpAuthCode.Controls.Add(this.label5);
			this.grpAuthCode.Controls.Add(this.txtPasscodeTimeout);
			this.grpAuthCode.Controls.Add(this.label7);
			this.grpAuthCode.Controls.Add(this.label3);
			this.grpAuthCode.Controls.Add(this.label4);
			this.grpAuthCode.Controls.Add(this.txtPasscodeAttemps);
			this.grpAuthCode.Controls.Add(this.txtHotkeyTimeout);
			this.grpAuthCode.Controls.Add(this.label6);
			this.grpAuthCode.Controls.Add(this.txtHotkeyUnicodeChar);
			this.grpAuthCode.Controls.Add(this.txtHotkeyScanCode);
			this.grpAuthCode.Location = new System.Drawing.Point(3, 67);
			this.grpAuthCode.Name = "grpAuthCode";
			this.grpAuthCode.Size = new System.Drawing.Size(510, 111);
			this.grpAuthCode.TabIndex = 12;
			this.grpAuthCode.TabStop = false;
			this.grpAuthCode.Text = "QUASALIA_BTL_AUTH_CODE";
			// 
			// chkBase64
			// 
			this.chkBase64.AutoSize = true;
			this.chkBase64.Checked = true;
			this.chkBase64.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkBase64.Location = new System.Drawing.Point(297, 49);
			this.chkBase64.Name = "chkBase64";
			this.chkBase64.Size = new System.Drawing.Size(62, 19);
			this.chkBase64.TabIndex = 116;
			this.chkBase64.Text = "Base64";
			this.chkBase64.UseVisualStyleBackColor = true;
			// 
			// txtIterations
			// 
			this.txtIterations.Location = new System.Drawing.Point(246, 45);
			this.txtIterations.Name = "txtIterations";
			this.txtIterations.Size = new System.Drawing.Size(45, 23);
			this.txtIterations.TabIndex = 115;
			this.txtIterations.Text = "12345";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(184, 48);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(56, 15);
			this.label15.TabIndex = 114;
			this.label15.Text = "Iterations";
			// 
			// txtSalt
			// 
			this.txtSalt.Location = new System.Drawing.Point(41, 74);
			this.txtSalt.Name = "txtSalt";
			this.txtSalt.Size = new System.Drawing.Size(318, 23);
			this.txtSalt.TabIndex = 113;
			this.txtSalt.Text = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(9, 77);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(26, 15);
			this.label14.TabIndex = 112;
			this.label14.Text = "Salt";
			// 
			// lblPasscode
			// 
			this.lblPasscode.AutoSize = true;
			this.lblPasscode.Location = new System.Drawing.Point(9, 19);
			this.lblPasscode.Name = "lblPasscode";
			this.lblPasscode.Size = new System.Drawing.Size(56, 15);
			this.lblPasscode.TabIndex = 2;
			this.lblPasscode.Text = "Passcode";
			// 
			// txtPasscode
			// 
			this.txtPasscode.Location = new System.Drawing.Point(67, 16);
			this.txtPasscode.Name = "txtPasscode";
			this.txtPasscode.Size = new System.Drawing.Size(292, 23);
			this.txtPasscode.TabIndex = 100;
			this.txtPasscode.Text = "123456789";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(378, 77);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(79, 15);
			this.label5.TabIndex = 10;
			this.label5.Text = "Unicode Char";
			// 
			// txtPasscodeTimeout
			// 
			this.txtPasscodeTimeout.Location = new System.Drawing.Point(67, 45);
			this.txtPasscodeTimeout.Name = "txtPasscodeTimeout";
			this.txtPasscodeTimeout.Size = new System.Drawing.Size(23, 23);
			this.txtPasscodeTimeout.TabIndex = 107;
			this.txtPasscodeTimeout.Text = "60";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(378, 19);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(93, 15);
			this.label7.TabIndex = 10;
			this.label7.Text = "Hotkey Timeout";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 15);
			this.label3.TabIndex = 8;
			this.label3.Text = "Timeout";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(378, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(63, 15);
			this.label4.TabIndex = 10;
			this.label4.Text = "Scan Code";
			// 
			// txtPasscodeAttemps
			// 
			this.txtPasscodeAttemps.Location = new System.Drawing.Point(158, 45);
			this.txtPasscodeAttemps.Name = "txtPasscodeAttemps";
			this.txtPasscodeAttemps.Size = new System.Drawing.Size(20, 23);
			this.txtPasscodeAttemps.TabIndex = 108;
			this.txtPasscodeAttemps.Text = "5";
			// 
			// txtHotkeyTimeout
			// 
			this.txtHotkeyTimeout.Location = new System.Drawing.Point(477, 16);
			this.txtHotkeyTimeout.Name = "txtHotkeyTimeout";
			this.txtHotkeyTimeout.Size = new System.Drawing.Size(27, 23);
			this.txtHotkeyTimeout.TabIndex = 109;
			this.txtHotkeyTimeout.Text = "1";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(96, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 15);
			this.label6.TabIndex = 8;
			this.label6.Text = "Attempts";
			// 
			// txtHotkeyUnicodeChar
			// 
			this.txtHotkeyUnicodeChar.Location = new System.Drawing.Point(477, 74);
			this.txtHotkeyUnicodeChar.Name = "txtHotkeyUnicodeChar";
			this.txtHotkeyUnicodeChar.Size = new System.Drawing.Size(27, 23);
			this.txtHotkeyUnicodeChar.TabIndex = 111;
			this.txtHotkeyUnicodeChar.Text = "0";
			// 
			// txtHotkeyScanCode
			// 
			this.txtHotkeyScanCode.Location = new System.Drawing.Point(477, 45);
			this.txtHotkeyScanCode.Name = "txtHotkeyScanCode";
			this.txtHotkeyScanCode.Size = new System.Drawing.Size(27, 23);
			this.txtHotkeyScanCode.TabIndex = 110;
			this.txtHotkeyScanCode.Text = "0";
			// 
			// grpConfigure
			// 
			this.grpConfigure.Controls.Add(this.label1);
			this.grpConfigure.Controls.Add(this.txtAblMinVersion);
			this.grpConfigure.Controls.Add(this.txtConfigureFlags);
			this.grpConfigure.Controls.Add(this.label2);
			this.grpConfigure.Location = new System.Drawing.Point(519, 67);
			this.grpConfigure.Name = "grpConfigure";
			this.grpConfigure.Size = new System.Drawing.Size(186, 77);
			this.grpConfigure.TabIndex = 92;
			this.grpConfigure.TabStop = false;
			this.grpConfigure.Text = "Configure";
			this.grpConfigure.Enter += new System.EventHandler(this.AblMsgConfigure_Enter);
			this.grpConfigure.Validating += new System.ComponentModel.CancelEventHandler(this.AblMsgConfigure_Validating);
			this.grpConfigure.Validated += new System.EventHandler(this.AblMsgConfigure_Validated);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(93, 15);
			this.label1.TabIndex = 4;
			this.label1.Text = "ABL Min Version";
			// 
			// txtAblMinVersion
			// 
			this.txtAblMinVersion.Location = new System.Drawing.Point(105, 16);
			this.txtAblMinVersion.Name = "txtAblMinVersion";
			this.txtAblMinVersion.Size = new System.Drawing.Size(74, 23);
			this.txtAblMinVersion.TabIndex = 3;
			this.txtAblMinVersion.Text = "1.0";
			// 
			// txtConfigureFlags
			// 
			this.txtConfigureFlags.Location = new System.Drawing.Point(105, 45);
			this.txtConfigureFlags.Name = "txtConfigureFlags";
			this.txtConfigureFlags.Size = new System.Drawing.Size(74, 23);
			this.txtConfigureFlags.TabIndex = 5;
			this.txtConfigureFlags.Text = "0x00000001";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 15);
			this.label2.TabIndex = 6;
			this.label2.Text = "Flags";
			// 
			// grpRescueKey
			// 
			this.grpRescueKey.Controls.Add(this.chkManualRescueKey);
			this.grpRescueKey.Controls.Add(this.txtRescueKey);
			this.grpRescueKey.Controls.Add(this.label20);
			this.grpRescueKey.Location = new System.Drawing.Point(3, 184);
			this.grpRescueKey.Name = "grpRescueKey";
			this.grpRescueKey.Size = new System.Drawing.Size(471, 76);
			this.grpRescueKey.TabIndex = 117;
			this.grpRescueKey.TabStop = false;
			this.grpRescueKey.Text = "QUASALIA_BTL_RESCUE_KEY";
			// 
			// chkManualRescueKey
			// 
			this.chkManualRescueKey.AutoSize = true;
			this.chkManualRescueKey.Location = new System.Drawing.Point(12, 51);
			this.chkManualRescueKey.Name = "chkManualRescueKey";
			this.chkManualRescueKey.Size = new System.Drawing.Size(150, 19);
			this.chkManualRescueKey.TabIndex = 117;
			this.chkManualRescueKey.Text = "Use Manual Rescue Key";
			this.chkManualRescueKey.UseVisualStyleBackColor = true;
			// 
			// txtRescueKey
			// 
			this.txtRescueKey.Location = new System.Drawing.Point(78, 22);
			this.txtRescueKey.Name = "txtRescueKey";
			this.txtRescueKey.Size = new System.Drawing.Size(387, 23);
			this.txtRescueKey.TabIndex = 113;
			this.txtRescueKey.Text = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(9, 25);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(66, 15);
			this.label20.TabIndex = 112;
			this.label20.Text = "Rescue Key";
			// 
			// grpFwNetServer
			// 
			this.grpFwNetServer.Controls.Add(this.groupBox1);
			this.grpFwNetServer.Controls.Add(this.label8);
			this.grpFwNetServer.Controls.Add(this.txtFwNetBaseUrl);
			this.grpFwNetServer.Location = new System.Drawing.Point(3, 266);
			this.grpFwNetServer.Name = "grpFwNetServer";
			this.grpFwNetServer.Size = new System.Drawing.Size(723, 60);
			this.grpFwNetServer.TabIndex = 195;
			this.grpFwNetServer.TabStop = false;
			this.grpFwNetServer.Text = "QUASALIA_BTL_FWNET_SERVER";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.textBox4);
			this.groupBox1.Controls.Add(this.label21);
			this.groupBox1.Controls.Add(this.textBox5);
			this.groupBox1.Controls.Add(this.textBox6);
			this.groupBox1.Controls.Add(this.label22);
			this.groupBox1.Location = new System.Drawing.Point(3, 601);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(390, 114);
			this.groupBox1.TabIndex = 94;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "QUASALIA_INFO_UEFI_VAR_WRITE_VARIABLES";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(6, 54);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(78, 15);
			this.label19.TabIndex = 8;
			this.label19.Text = "Variable GUID";
			// 
			// textBox4
			// 
			this.textBox4.Location = new System.Drawing.Point(105, 51);
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new System.Drawing.Size(274, 23);
			this.textBox4.TabIndex = 7;
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(6, 25);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(83, 15);
			this.label21.TabIndex = 4;
			this.label21.Text = "Variable Name";
			// 
			// textBox5
			// 
			this.textBox5.Location = new System.Drawing.Point(105, 22);
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new System.Drawing.Size(274, 23);
			this.textBox5.TabIndex = 3;
			// 
			// textBox6
			// 
			this.textBox6.Location = new System.Drawing.Point(105, 80);
			this.textBox6.Name = "textBox6";
			this.textBox6.Size = new System.Drawing.Size(274, 23);
			this.textBox6.TabIndex = 5;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(6, 83);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(35, 15);
			this.label22.TabIndex = 6;
			this.label22.Text = "Value";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(9, 25);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(113, 15);
			this.label8.TabIndex = 8;
			this.label8.Text = "FW Networking URL";
			// 
			// txtFwNetBaseUrl
			// 
			this.txtFwNetBaseUrl.Location = new System.Drawing.Point(135, 22);
			this.txtFwNetBaseUrl.Name = "txtFwNetBaseUrl";
			this.txtFwNetBaseUrl.Size = new System.Drawing.Size(579, 23);
			this.txtFwNetBaseUrl.TabIndex = 7;
			this.txtFwNetBaseUrl.Text = "https://fwserver.example/fwnet";
			// 
			// grpLoadedImage
			// 
			this.grpLoadedImage.Controls.Add(this.txtLoadImgLocations);
			this.grpLoadedImage.Controls.Add(this.label13);
			this.grpLoadedImage.Controls.Add(this.txtLoadImgArgs);
			this.grpLoadedImage.Controls.Add(this.label12);
			this.grpLoadedImage.Controls.Add(this.txtLoadImgExec);
			this.grpLoadedImage.Controls.Add(this.label11);
			this.grpLoadedImage.Controls.Add(this.txtLoadImgHash);
			this.grpLoadedImage.Controls.Add(this.label10);
			this.grpLoadedImage.Controls.Add(this.txtLoadImgFlags);
			this.grpLoadedImage.Controls.Add(this.label9);
			this.flowLayoutPanel1.SetFlowBreak(this.grpLoadedImage, true);
			this.grpLoadedImage.Location = new System.Drawing.Point(3, 332);
			this.grpLoadedImage.Name = "grpLoadedImage";
			this.grpLoadedImage.Size = new System.Drawing.Size(480, 168);
			this.grpLoadedImage.TabIndex = 196;
			this.grpLoadedImage.TabStop = false;
			this.grpLoadedImage.Text = "QUASALIA_BTL_LOADED_IMAGE";
			// 
			// txtLoadImgLocations
			// 
			this.txtLoadImgLocations.Location = new System.Drawing.Point(78, 138);
			this.txtLoadImgLocations.Name = "txtLoadImgLocations";
			this.txtLoadImgLocations.Size = new System.Drawing.Size(393, 23);
			this.txtLoadImgLocations.TabIndex = 15;
			this.txtLoadImgLocations.Text = "Loaded Image Locations";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 141);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(58, 15);
			this.label13.TabIndex = 16;
			this.label13.Text = "Locations";
			// 
			// txtLoadImgArgs
			// 
			this.txtLoadImgArgs.Location = new System.Drawing.Point(78, 109);
			this.txtLoadImgArgs.Name = "txtLoadImgArgs";
			this.txtLoadImgArgs.Size = new System.Drawing.Size(393, 23);
			this.txtLoadImgArgs.TabIndex = 13;
			this.txtLoadImgArgs.Text = "Loaded Image Arguments";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 112);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(66, 15);
			this.label12.TabIndex = 14;
			this.label12.Text = "Arguments";
			// 
			// txtLoadImgExec
			// 
			this.txtLoadImgExec.Location = new System.Drawing.Point(78, 80);
			this.txtLoadImgExec.Name = "txtLoadImgExec";
			this.txtLoadImgExec.Size = new System.Drawing.Size(393, 23);
			this.txtLoadImgExec.TabIndex = 11;
			this.txtLoadImgExec.Text = "Loaded Image Executable";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 83);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(63, 15);
			this.label11.TabIndex = 12;
			this.label11.Text = "Executable";
			// 
			// txtLoadImgHash
			// 
			this.txtLoadImgHash.Location = new System.Drawing.Point(78, 51);
			this.txtLoadImgHash.Name = "txtLoadImgHash";
			this.txtLoadImgHash.Size = new System.Drawing.Size(393, 23);
			this.txtLoadImgHash.TabIndex = 9;
			this.txtLoadImgHash.Text = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(7, 54);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(48, 15);
			this.label10.TabIndex = 10;
			this.label10.Text = "SHA256";
			// 
			// txtLoadImgFlags
			// 
			this.txtLoadImgFlags.Location = new System.Drawing.Point(78, 22);
			this.txtLoadImgFlags.Name = "txtLoadImgFlags";
			this.txtLoadImgFlags.Size = new System.Drawing.Size(74, 23);
			this.txtLoadImgFlags.TabIndex = 7;
			this.txtLoadImgFlags.Text = "0x00000001";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 25);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(34, 15);
			this.label9.TabIndex = 8;
			this.label9.Text = "Flags";
			// 
			// grpWriteUefiVars
			// 
			this.grpWriteUefiVars.Controls.Add(this.label16);
			this.grpWriteUefiVars.Controls.Add(this.textBox1);
			this.grpWriteUefiVars.Controls.Add(this.label17);
			this.grpWriteUefiVars.Controls.Add(this.textBox2);
			this.grpWriteUefiVars.Controls.Add(this.textBox3);
			this.grpWriteUefiVars.Controls.Add(this.label18);
			this.grpWriteUefiVars.Location = new System.Drawing.Point(3, 506);
			this.grpWriteUefiVars.Name = "grpWriteUefiVars";
			this.grpWriteUefiVars.Size = new System.Drawing.Size(390, 114);
			this.grpWriteUefiVars.TabIndex = 93;
			this.grpWriteUefiVars.TabStop = false;
			this.grpWriteUefiVars.Text = "QUASALIA_INFO_UEFI_VAR_WRITE_VARIABLES";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 54);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(78, 15);
			this.label16.TabIndex = 8;
			this.label16.Text = "Variable GUID";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(105, 51);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(274, 23);
			this.textBox1.TabIndex = 7;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(6, 25);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(83, 15);
			this.label17.TabIndex = 4;
			this.label17.Text = "Variable Name";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(105, 22);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(274, 23);
			this.textBox2.TabIndex = 3;
			// 
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(105, 80);
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new System.Drawing.Size(274, 23);
			this.textBox3.TabIndex = 5;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(6, 83);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(35, 15);
			this.label18.TabIndex = 6;
			this.label18.Text = "Value";
			// 
			// grpUbgConfig
			// 
			this.grpUbgConfig.Controls.Add(this.label23);
			this.grpUbgConfig.Controls.Add(this.label24);
			this.grpUbgConfig.Controls.Add(this.txtUbgReboots);
			this.grpUbgConfig.Controls.Add(this.cmbUbgAction);
			this.grpUbgConfig.Location = new System.Drawing.Point(399, 506);
			this.grpUbgConfig.Name = "grpUbgConfig";
			this.grpUbgConfig.Size = new System.Drawing.Size(250, 82);
			this.grpUbgConfig.TabIndex = 94;
			this.grpUbgConfig.TabStop = false;
			this.grpUbgConfig.Text = "QUASALIA_BTL_UBG_CONFIG";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(6, 54);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(102, 15);
			this.label23.TabIndex = 8;
			this.label23.Text = "Action to perform";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(6, 25);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(101, 15);
			this.label24.TabIndex = 4;
			this.label24.Text = "Reboot Threshold";
			// 
			// txtUbgReboots
			// 
			this.txtUbgReboots.Location = new System.Drawing.Point(113, 22);
			this.txtUbgReboots.Name = "txtUbgReboots";
			this.txtUbgReboots.Size = new System.Drawing.Size(127, 23);
			this.txtUbgReboots.TabIndex = 3;
			this.txtUbgReboots.Text = "0x0005";
			// 
			// cmbUbgAction
			// 
			this.cmbUbgAction.FormattingEnabled = true;
			this.cmbUbgAction.Items.AddRange(new object[] {
			"None",
			"Playbook",
			"Restore",
			"Freeze"});
			this.cmbUbgAction.Location = new System.Drawing.Point(114, 51);
			this.cmbUbgAction.Name = "cmbUbgAction";
			this.cmbUbgAction.Size = new System.Drawing.Size(126, 23);
			this.cmbUbgAction.TabIndex = 197;
			// 
			// AblMsgConfigure
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.btnGenActionUID);
			this.Controls.Add(this.btnClearActionUID);
			this.Controls.Add(this.txtActionUid);
			this.Controls.Add(this.lblDeviceUUIDMsg);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "AblMsgConfigure";
			this.Size = new System.Drawing.Size(765, 763);
			this.Tag = "";
			this.Enter += new System.EventHandler(this.AblMsgConfigure_Enter);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.AblMsgConfigure_Validating);
			this.Validated += new System.EventHandler(this.AblMsgConfigure_Validated);
			this.pnlPayloadFile.ResumeLayout(false);
			this.pnlPayloadFile.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.grpAuthCode.ResumeLayout(false);
			this.grpAuthCode.PerformLayout();
			this.grpConfigure.ResumeLayout(false);
			this.grpConfigure.PerformLayout();
			this.grpRescueKey.ResumeLayout(false);
			this.grpRescueKey.PerformLayout();
			this.grpFwNetServer.ResumeLayout(false);
			this.grpFwNetServer.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.grpLoadedImage.ResumeLayout(false);
			this.grpLoadedImage.PerformLayout();
			this.grpWriteUefiVars.ResumeLayout(false);
			this.grpWriteUefiVars.PerformLayout();
			this.grpUbgConfig.ResumeLayout(false);
			this.grpUbgConfig.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnGenActionUID;
		private System.Windows.Forms.Button btnClearActionUID;
		private System.Windows.Forms.TextBox txtActionUid;
		private System.Windows.Forms.Label lblDeviceUUIDMsg;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblPayload;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.TextBox txtSelectFile;
		private System.Windows.Forms.CheckBox chkFileHasHeader;
		private System.Windows.Forms.Panel pnlPayloadFile;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label lblPasscode;
		private System.Windows.Forms.TextBox txtPasscode;
		private System.Windows.Forms.CheckBox chkAutoUid;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtConfigureFlags;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtAblMinVersion;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtHotkeyUnicodeChar;
		private System.Windows.Forms.TextBox txtHotkeyScanCode;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtPasscodeAttemps;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtPasscodeTimeout;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtHotkeyTimeout;
		private System.Windows.Forms.GroupBox grpAuthCode;
		private System.Windows.Forms.GroupBox grpConfigure;
		private System.Windows.Forms.GroupBox grpFwNetServer;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtFwNetBaseUrl;
		private System.Windows.Forms.GroupBox grpLoadedImage;
		private System.Windows.Forms.TextBox txtLoadImgLocations;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtLoadImgArgs;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtLoadImgExec;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtLoadImgHash;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtLoadImgFlags;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtIterations;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox txtSalt;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.CheckBox chkBase64;
		private System.Windows.Forms.GroupBox grpWriteUefiVars;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.GroupBox grpRescueKey;
		private System.Windows.Forms.TextBox txtRescueKey;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.CheckBox chkManualRescueKey;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.GroupBox grpUbgConfig;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox txtUbgReboots;
		private System.Windows.Forms.ComboBox cmbUbgAction;
		private System.Windows.Forms.CheckBox chkIncludeManifest;
	}
}
