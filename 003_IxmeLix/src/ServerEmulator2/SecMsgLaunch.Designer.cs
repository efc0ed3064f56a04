namespace ServerEmulator2
{
    partial class SecMsgLaunch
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
            this.txtLoadOption = new System.Windows.Forms.TextBox();
            this.lblLoadOptions = new System.Windows.Forms.Label();
            this.txtAppGUID = new System.Windows.Forms.TextBox();
            this.lblApplicationGUID = new System.Windows.Forms.Label();
            this.cbxAppName = new System.Windows.Forms.ComboBox();
            this.lblApplicationName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtLoadOption
            // 
            this.txtLoadOption.Location = new System.Drawing.Point(130, 65);
            this.txtLoadOption.Margin = new System.Windows.Forms.Padding(2);
            this.txtLoadOption.Multiline = true;
            this.txtLoadOption.Name = "txtLoadOption";
            this.txtLoadOption.Size = new System.Drawing.Size(280, 23);
            this.txtLoadOption.TabIndex = 78;
            // 
            // lblLoadOptions
            // 
            this.lblLoadOptions.AutoSize = true;
            this.lblLoadOptions.Location = new System.Drawing.Point(5, 68);
            this.lblLoadOptions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLoadOptions.Name = "lblLoadOptions";
            this.lblLoadOptions.Size = new System.Drawing.Size(78, 15);
            this.lblLoadOptions.TabIndex = 77;
            this.lblLoadOptions.Text = "Load Options";
            this.lblLoadOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAppGUID
            // 
            this.txtAppGUID.Location = new System.Drawing.Point(130, 34);
            this.txtAppGUID.Margin = new System.Windows.Forms.Padding(2);
            this.txtAppGUID.Multiline = true;
            this.txtAppGUID.Name = "txtAppGUID";
            this.txtAppGUID.ReadOnly = true;
            this.txtAppGUID.Size = new System.Drawing.Size(280, 23);
            this.txtAppGUID.TabIndex = 76;
            this.txtAppGUID.Text = "00000000-0000-0000-0000-000000000000";
            // 
            // lblApplicationGUID
            // 
            this.lblApplicationGUID.AutoSize = true;
            this.lblApplicationGUID.Location = new System.Drawing.Point(5, 37);
            this.lblApplicationGUID.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblApplicationGUID.Name = "lblApplicationGUID";
            this.lblApplicationGUID.Size = new System.Drawing.Size(98, 15);
            this.lblApplicationGUID.TabIndex = 75;
            this.lblApplicationGUID.Text = "Application UUID";
            this.lblApplicationGUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxAppName
            // 
            this.cbxAppName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAppName.IntegralHeight = false;
            this.cbxAppName.ItemHeight = 15;
            this.cbxAppName.Location = new System.Drawing.Point(130, 4);
            this.cbxAppName.Margin = new System.Windows.Forms.Padding(2);
            this.cbxAppName.Name = "cbxAppName";
            this.cbxAppName.Size = new System.Drawing.Size(280, 23);
            this.cbxAppName.TabIndex = 74;
            this.cbxAppName.SelectedIndexChanged += new System.EventHandler(this.cbxAppName_SelectedIndexChanged);
            // 
            // lblApplicationName
            // 
            this.lblApplicationName.AutoSize = true;
            this.lblApplicationName.Location = new System.Drawing.Point(5, 7);
            this.lblApplicationName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblApplicationName.Name = "lblApplicationName";
            this.lblApplicationName.Size = new System.Drawing.Size(103, 15);
            this.lblApplicationName.TabIndex = 73;
            this.lblApplicationName.Text = "Application Name";
            this.lblApplicationName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SecMsgLaunch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtLoadOption);
            this.Controls.Add(this.lblLoadOptions);
            this.Controls.Add(this.txtAppGUID);
            this.Controls.Add(this.lblApplicationGUID);
            this.Controls.Add(this.cbxAppName);
            this.Controls.Add(this.lblApplicationName);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "SecMsgLaunch";
            this.Size = new System.Drawing.Size(750, 380);
            this.Tag = "";
            this.Enter += new System.EventHandler(this.SecMsgLaunch_Enter);
            this.Leave += new System.EventHandler(this.SecMsgLaunch_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLoadOptions;
        private System.Windows.Forms.Label lblApplicationGUID;
        private System.Windows.Forms.Label lblApplicationName;
        public System.Windows.Forms.ComboBox cbxAppName;
        public System.Windows.Forms.TextBox txtLoadOption;
        public System.Windows.Forms.TextBox txtAppGUID;
    }
}
