namespace ServerEmulator2
{
    partial class KeyManagement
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
            this.lblAuthkeys = new System.Windows.Forms.Label();
            this.dgvAuthkey = new System.Windows.Forms.DataGridView();
            this.authId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.authKeyId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.authName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.authDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.authType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.authSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblPlatformkeys = new System.Windows.Forms.Label();
            this.dgvPlatfromKey = new System.Windows.Forms.DataGridView();
            this.platId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platKeyId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.platSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDeleteAuthKey = new System.Windows.Forms.Button();
            this.btnExportAuthKey = new System.Windows.Forms.Button();
            this.btnImportAuthKey = new System.Windows.Forms.Button();
            this.btnDeletePlatformkey = new System.Windows.Forms.Button();
            this.btnExportPlatfomkey = new System.Windows.Forms.Button();
            this.btnImportPlatformkey = new System.Windows.Forms.Button();
            this.lblPlatformMsg = new System.Windows.Forms.Label();
            this.btnCloseTabKeyManagement = new System.Windows.Forms.Button();
            this.lblAuthkeyMsg = new System.Windows.Forms.Label();
            this.btnGenerateAuthKey = new System.Windows.Forms.Button();
            this.btnGeneratePlatformKey = new System.Windows.Forms.Button();
            this.btnEditAuthKey = new System.Windows.Forms.Button();
            this.btnEditPlatformKey = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAuthkey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlatfromKey)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAuthkeys
            // 
            this.lblAuthkeys.AutoSize = true;
            this.lblAuthkeys.Location = new System.Drawing.Point(5, 7);
            this.lblAuthkeys.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAuthkeys.Name = "lblAuthkeys";
            this.lblAuthkeys.Size = new System.Drawing.Size(106, 15);
            this.lblAuthkeys.TabIndex = 30;
            this.lblAuthkeys.Text = "Authorization Keys";
            // 
            // dgvAuthkey
            // 
            this.dgvAuthkey.AllowUserToAddRows = false;
            this.dgvAuthkey.AllowUserToDeleteRows = false;
            this.dgvAuthkey.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAuthkey.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.authId,
            this.authKeyId,
            this.authName,
            this.authDesc,
            this.authType,
            this.authSize});
            this.dgvAuthkey.Location = new System.Drawing.Point(7, 24);
            this.dgvAuthkey.Margin = new System.Windows.Forms.Padding(2);
            this.dgvAuthkey.MultiSelect = false;
            this.dgvAuthkey.Name = "dgvAuthkey";
            this.dgvAuthkey.ReadOnly = true;
            this.dgvAuthkey.RowTemplate.Height = 20;
            this.dgvAuthkey.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAuthkey.Size = new System.Drawing.Size(662, 131);
            this.dgvAuthkey.TabIndex = 32;
            this.dgvAuthkey.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AuthKeyRow_Click);
            // 
            // authId
            // 
            this.authId.DataPropertyName = "Id";
            this.authId.HeaderText = "#";
            this.authId.MaxInputLength = 4;
            this.authId.MinimumWidth = 20;
            this.authId.Name = "authId";
            this.authId.ReadOnly = true;
            this.authId.Width = 20;
            // 
            // authKeyId
            // 
            this.authKeyId.DataPropertyName = "KeyId";
            this.authKeyId.HeaderText = "KeyId";
            this.authKeyId.MaxInputLength = 10;
            this.authKeyId.MinimumWidth = 70;
            this.authKeyId.Name = "authKeyId";
            this.authKeyId.ReadOnly = true;
            this.authKeyId.Width = 75;
            // 
            // authName
            // 
            this.authName.DataPropertyName = "Name";
            this.authName.HeaderText = "Name";
            this.authName.MaxInputLength = 32;
            this.authName.Name = "authName";
            this.authName.ReadOnly = true;
            // 
            // authDesc
            // 
            this.authDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.authDesc.DataPropertyName = "Desc";
            this.authDesc.HeaderText = "Description";
            this.authDesc.MaxInputLength = 64;
            this.authDesc.MinimumWidth = 20;
            this.authDesc.Name = "authDesc";
            this.authDesc.ReadOnly = true;
            // 
            // authType
            // 
            this.authType.DataPropertyName = "Type";
            this.authType.HeaderText = "Type";
            this.authType.MaxInputLength = 16;
            this.authType.MinimumWidth = 30;
            this.authType.Name = "authType";
            this.authType.ReadOnly = true;
            this.authType.Width = 50;
            // 
            // authSize
            // 
            this.authSize.DataPropertyName = "Size";
            this.authSize.HeaderText = "Size";
            this.authSize.MaxInputLength = 8;
            this.authSize.MinimumWidth = 30;
            this.authSize.Name = "authSize";
            this.authSize.ReadOnly = true;
            this.authSize.Width = 50;
            // 
            // lblPlatformkeys
            // 
            this.lblPlatformkeys.AutoSize = true;
            this.lblPlatformkeys.Location = new System.Drawing.Point(5, 190);
            this.lblPlatformkeys.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPlatformkeys.Name = "lblPlatformkeys";
            this.lblPlatformkeys.Size = new System.Drawing.Size(80, 15);
            this.lblPlatformkeys.TabIndex = 50;
            this.lblPlatformkeys.Text = "Platform Keys";
            // 
            // dgvPlatfromKey
            // 
            this.dgvPlatfromKey.AllowUserToAddRows = false;
            this.dgvPlatfromKey.AllowUserToDeleteRows = false;
            this.dgvPlatfromKey.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPlatfromKey.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.platId,
            this.platKeyId,
            this.platName,
            this.platDesc,
            this.platType,
            this.platSize});
            this.dgvPlatfromKey.Location = new System.Drawing.Point(7, 207);
            this.dgvPlatfromKey.Margin = new System.Windows.Forms.Padding(2);
            this.dgvPlatfromKey.Name = "dgvPlatfromKey";
            this.dgvPlatfromKey.ReadOnly = true;
            this.dgvPlatfromKey.RowTemplate.Height = 20;
            this.dgvPlatfromKey.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPlatfromKey.Size = new System.Drawing.Size(662, 131);
            this.dgvPlatfromKey.TabIndex = 51;
            this.dgvPlatfromKey.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.PlatformKeyRow_Click);
            // 
            // platId
            // 
            this.platId.DataPropertyName = "Id";
            this.platId.HeaderText = "#";
            this.platId.MaxInputLength = 4;
            this.platId.MinimumWidth = 20;
            this.platId.Name = "platId";
            this.platId.ReadOnly = true;
            this.platId.Width = 20;
            // 
            // platKeyId
            // 
            this.platKeyId.DataPropertyName = "KeyId";
            this.platKeyId.HeaderText = "KeyId";
            this.platKeyId.MaxInputLength = 10;
            this.platKeyId.MinimumWidth = 70;
            this.platKeyId.Name = "platKeyId";
            this.platKeyId.ReadOnly = true;
            this.platKeyId.Width = 75;
            // 
            // platName
            // 
            this.platName.DataPropertyName = "Name";
            this.platName.HeaderText = "Name";
            this.platName.MaxInputLength = 32;
            this.platName.Name = "platName";
            this.platName.ReadOnly = true;
            // 
            // platDesc
            // 
            this.platDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.platDesc.DataPropertyName = "Desc";
            this.platDesc.HeaderText = "Description";
            this.platDesc.MaxInputLength = 64;
            this.platDesc.MinimumWidth = 20;
            this.platDesc.Name = "platDesc";
            this.platDesc.ReadOnly = true;
            // 
            // platType
            // 
            this.platType.DataPropertyName = "Type";
            this.platType.HeaderText = "Type";
            this.platType.MaxInputLength = 16;
            this.platType.MinimumWidth = 30;
            this.platType.Name = "platType";
            this.platType.ReadOnly = true;
            this.platType.Width = 50;
            // 
            // platSize
            // 
            this.platSize.DataPropertyName = "Size";
            this.platSize.HeaderText = "Size";
            this.platSize.MaxInputLength = 8;
            this.platSize.MinimumWidth = 30;
            this.platSize.Name = "platSize";
            this.platSize.ReadOnly = true;
            this.platSize.Width = 50;
            // 
            // btnDeleteAuthKey
            // 
            this.btnDeleteAuthKey.Location = new System.Drawing.Point(673, 105);
            this.btnDeleteAuthKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnDeleteAuthKey.Name = "btnDeleteAuthKey";
            this.btnDeleteAuthKey.Size = new System.Drawing.Size(75, 24);
            this.btnDeleteAuthKey.TabIndex = 42;
            this.btnDeleteAuthKey.Text = "Delete";
            this.btnDeleteAuthKey.UseVisualStyleBackColor = true;
            this.btnDeleteAuthKey.Click += new System.EventHandler(this.BtnDeleteAuthKey_Click);
            // 
            // btnExportAuthKey
            // 
            this.btnExportAuthKey.Location = new System.Drawing.Point(673, 78);
            this.btnExportAuthKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnExportAuthKey.Name = "btnExportAuthKey";
            this.btnExportAuthKey.Size = new System.Drawing.Size(75, 24);
            this.btnExportAuthKey.TabIndex = 40;
            this.btnExportAuthKey.Text = "Export";
            this.btnExportAuthKey.UseVisualStyleBackColor = true;
            this.btnExportAuthKey.Click += new System.EventHandler(this.BtnExportAuthKey_Click);
            // 
            // btnImportAuthKey
            // 
            this.btnImportAuthKey.Location = new System.Drawing.Point(673, 51);
            this.btnImportAuthKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnImportAuthKey.Name = "btnImportAuthKey";
            this.btnImportAuthKey.Size = new System.Drawing.Size(75, 24);
            this.btnImportAuthKey.TabIndex = 37;
            this.btnImportAuthKey.Text = "Import";
            this.btnImportAuthKey.UseVisualStyleBackColor = true;
            this.btnImportAuthKey.Click += new System.EventHandler(this.BtnImportAuthKey_Click);
            // 
            // btnDeletePlatformkey
            // 
            this.btnDeletePlatformkey.Location = new System.Drawing.Point(673, 288);
            this.btnDeletePlatformkey.Margin = new System.Windows.Forms.Padding(2);
            this.btnDeletePlatformkey.Name = "btnDeletePlatformkey";
            this.btnDeletePlatformkey.Size = new System.Drawing.Size(75, 24);
            this.btnDeletePlatformkey.TabIndex = 59;
            this.btnDeletePlatformkey.Text = "Delete";
            this.btnDeletePlatformkey.UseVisualStyleBackColor = true;
            this.btnDeletePlatformkey.Click += new System.EventHandler(this.BtnDeletePlatformKey_Click);
            // 
            // btnExportPlatfomkey
            // 
            this.btnExportPlatfomkey.Location = new System.Drawing.Point(673, 261);
            this.btnExportPlatfomkey.Margin = new System.Windows.Forms.Padding(2);
            this.btnExportPlatfomkey.Name = "btnExportPlatfomkey";
            this.btnExportPlatfomkey.Size = new System.Drawing.Size(75, 24);
            this.btnExportPlatfomkey.TabIndex = 57;
            this.btnExportPlatfomkey.Text = "Export";
            this.btnExportPlatfomkey.UseVisualStyleBackColor = true;
            this.btnExportPlatfomkey.Click += new System.EventHandler(this.BtnExportPlatformKey_Click);
            // 
            // btnImportPlatformkey
            // 
            this.btnImportPlatformkey.Location = new System.Drawing.Point(673, 234);
            this.btnImportPlatformkey.Margin = new System.Windows.Forms.Padding(2);
            this.btnImportPlatformkey.Name = "btnImportPlatformkey";
            this.btnImportPlatformkey.Size = new System.Drawing.Size(75, 24);
            this.btnImportPlatformkey.TabIndex = 55;
            this.btnImportPlatformkey.Text = "Import";
            this.btnImportPlatformkey.UseVisualStyleBackColor = true;
            this.btnImportPlatformkey.Click += new System.EventHandler(this.BtnImportPlatformKey_Click);
            // 
            // lblPlatformMsg
            // 
            this.lblPlatformMsg.AutoSize = true;
            this.lblPlatformMsg.Location = new System.Drawing.Point(5, 340);
            this.lblPlatformMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPlatformMsg.Name = "lblPlatformMsg";
            this.lblPlatformMsg.Size = new System.Drawing.Size(121, 15);
            this.lblPlatformMsg.TabIndex = 14;
            this.lblPlatformMsg.Text = "Current Platform Key:";
            // 
            // btnCloseTabKeyManagement
            // 
            this.btnCloseTabKeyManagement.Location = new System.Drawing.Point(673, 354);
            this.btnCloseTabKeyManagement.Margin = new System.Windows.Forms.Padding(2);
            this.btnCloseTabKeyManagement.Name = "btnCloseTabKeyManagement";
            this.btnCloseTabKeyManagement.Size = new System.Drawing.Size(75, 24);
            this.btnCloseTabKeyManagement.TabIndex = 70;
            this.btnCloseTabKeyManagement.Text = "Close";
            this.btnCloseTabKeyManagement.UseVisualStyleBackColor = true;
            this.btnCloseTabKeyManagement.Click += new System.EventHandler(this.BtnCloseTabKeyManagement_Click);
            // 
            // lblAuthkeyMsg
            // 
            this.lblAuthkeyMsg.AutoSize = true;
            this.lblAuthkeyMsg.Location = new System.Drawing.Point(5, 157);
            this.lblAuthkeyMsg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAuthkeyMsg.Name = "lblAuthkeyMsg";
            this.lblAuthkeyMsg.Size = new System.Drawing.Size(146, 15);
            this.lblAuthkeyMsg.TabIndex = 19;
            this.lblAuthkeyMsg.Text = "Current Authorization key:";
            // 
            // btnGenerateAuthKey
            // 
            this.btnGenerateAuthKey.Location = new System.Drawing.Point(673, 24);
            this.btnGenerateAuthKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerateAuthKey.Name = "btnGenerateAuthKey";
            this.btnGenerateAuthKey.Size = new System.Drawing.Size(75, 24);
            this.btnGenerateAuthKey.TabIndex = 35;
            this.btnGenerateAuthKey.Text = "Generate";
            this.btnGenerateAuthKey.UseVisualStyleBackColor = true;
            this.btnGenerateAuthKey.Click += new System.EventHandler(this.BtnGenerateAuthKey_Click);
            // 
            // btnGeneratePlatformKey
            // 
            this.btnGeneratePlatformKey.Location = new System.Drawing.Point(673, 207);
            this.btnGeneratePlatformKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnGeneratePlatformKey.Name = "btnGeneratePlatformKey";
            this.btnGeneratePlatformKey.Size = new System.Drawing.Size(75, 24);
            this.btnGeneratePlatformKey.TabIndex = 53;
            this.btnGeneratePlatformKey.Text = "Generate";
            this.btnGeneratePlatformKey.UseVisualStyleBackColor = true;
            this.btnGeneratePlatformKey.Click += new System.EventHandler(this.BtnGeneratePlatformKey_Click);
            // 
            // btnEditAuthKey
            // 
            this.btnEditAuthKey.Location = new System.Drawing.Point(673, 132);
            this.btnEditAuthKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnEditAuthKey.Name = "btnEditAuthKey";
            this.btnEditAuthKey.Size = new System.Drawing.Size(75, 24);
            this.btnEditAuthKey.TabIndex = 44;
            this.btnEditAuthKey.Text = "Edit";
            this.btnEditAuthKey.UseVisualStyleBackColor = true;
            this.btnEditAuthKey.Click += new System.EventHandler(this.BtnEditAuthKey_Click);
            // 
            // btnEditPlatformKey
            // 
            this.btnEditPlatformKey.Location = new System.Drawing.Point(673, 315);
            this.btnEditPlatformKey.Margin = new System.Windows.Forms.Padding(2);
            this.btnEditPlatformKey.Name = "btnEditPlatformKey";
            this.btnEditPlatformKey.Size = new System.Drawing.Size(75, 24);
            this.btnEditPlatformKey.TabIndex = 61;
            this.btnEditPlatformKey.Text = "Edit";
            this.btnEditPlatformKey.UseVisualStyleBackColor = true;
            this.btnEditPlatformKey.Click += new System.EventHandler(this.BtnEditPlatformKey_Click);
            // 
            // KeyManagement
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnEditPlatformKey);
            this.Controls.Add(this.btnEditAuthKey);
            this.Controls.Add(this.btnGeneratePlatformKey);
            this.Controls.Add(this.btnGenerateAuthKey);
            this.Controls.Add(this.lblPlatformMsg);
            this.Controls.Add(this.lblAuthkeyMsg);
            this.Controls.Add(this.btnDeletePlatformkey);
            this.Controls.Add(this.btnExportPlatfomkey);
            this.Controls.Add(this.btnExportAuthKey);
            this.Controls.Add(this.btnImportPlatformkey);
            this.Controls.Add(this.lblPlatformkeys);
            this.Controls.Add(this.btnImportAuthKey);
            this.Controls.Add(this.lblAuthkeys);
            this.Controls.Add(this.btnDeleteAuthKey);
            this.Controls.Add(this.dgvPlatfromKey);
            this.Controls.Add(this.dgvAuthkey);
            this.Controls.Add(this.btnCloseTabKeyManagement);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "KeyManagement";
            this.Size = new System.Drawing.Size(770, 380);
            this.Load += new System.EventHandler(this.KeyManagement_Load);
            this.Enter += new System.EventHandler(this.FrmKeyManagement_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAuthkey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlatfromKey)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAuthkeys;
        private System.Windows.Forms.DataGridView dgvAuthkey;
        private System.Windows.Forms.Label lblPlatformkeys;
        private System.Windows.Forms.DataGridView dgvPlatfromKey;
        private System.Windows.Forms.Button btnDeleteAuthKey;
        private System.Windows.Forms.Button btnExportAuthKey;
        private System.Windows.Forms.Button btnImportAuthKey;
        private System.Windows.Forms.Button btnDeletePlatformkey;
        private System.Windows.Forms.Button btnExportPlatfomkey;
        private System.Windows.Forms.Button btnImportPlatformkey;
        private System.Windows.Forms.Label lblPlatformMsg;
        private System.Windows.Forms.Button btnCloseTabKeyManagement;
        private System.Windows.Forms.Label lblAuthkeyMsg;
        private System.Windows.Forms.Button btnGenerateAuthKey;
        private System.Windows.Forms.Button btnGeneratePlatformKey;
        private System.Windows.Forms.Button btnEditAuthKey;
        private System.Windows.Forms.Button btnEditPlatformKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn authId;
        private System.Windows.Forms.DataGridViewTextBoxColumn authKeyId;
        private System.Windows.Forms.DataGridViewTextBoxColumn authName;
        private System.Windows.Forms.DataGridViewTextBoxColumn authDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn authType;
        private System.Windows.Forms.DataGridViewTextBoxColumn authSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn platId;
        private System.Windows.Forms.DataGridViewTextBoxColumn platKeyId;
        private System.Windows.Forms.DataGridViewTextBoxColumn platName;
        private System.Windows.Forms.DataGridViewTextBoxColumn platDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn platType;
        private System.Windows.Forms.DataGridViewTextBoxColumn platSize;
    }
}
