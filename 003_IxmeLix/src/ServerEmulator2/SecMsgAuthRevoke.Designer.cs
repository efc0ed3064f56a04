namespace ServerEmulator2
{
    partial class SecMsgAuthRevoke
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
            this.txtKeyIds = new System.Windows.Forms.TextBox();
            this.lblKeyIds = new System.Windows.Forms.Label();
            this.txtActionId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtKeyIds
            // 
            this.txtKeyIds.Location = new System.Drawing.Point(108, 35);
            this.txtKeyIds.Margin = new System.Windows.Forms.Padding(2);
            this.txtKeyIds.Name = "txtKeyIds";
            this.txtKeyIds.Size = new System.Drawing.Size(628, 23);
            this.txtKeyIds.TabIndex = 78;
            // 
            // lblKeyIds
            // 
            this.lblKeyIds.AutoSize = true;
            this.lblKeyIds.Location = new System.Drawing.Point(2, 38);
            this.lblKeyIds.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblKeyIds.Name = "lblKeyIds";
            this.lblKeyIds.Size = new System.Drawing.Size(86, 15);
            this.lblKeyIds.TabIndex = 73;
            this.lblKeyIds.Text = "Revoke Key IDs";
            this.lblKeyIds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActionId
            // 
            this.txtActionId.Location = new System.Drawing.Point(108, 4);
            this.txtActionId.Margin = new System.Windows.Forms.Padding(2);
            this.txtActionId.Name = "txtActionId";
            this.txtActionId.Size = new System.Drawing.Size(280, 23);
            this.txtActionId.TabIndex = 129;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 7);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 15);
            this.label2.TabIndex = 130;
            this.label2.Text = "Action ID";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SecMsgAuthRevoke
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtActionId);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtKeyIds);
            this.Controls.Add(this.lblKeyIds);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "SecMsgAuthRevoke";
            this.Size = new System.Drawing.Size(750, 380);
            this.Tag = "";
            this.Enter += new System.EventHandler(this.SecMsgAuthRevoke_Enter);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.SecMsgAuthRevoke_Validating);
            this.Validated += new System.EventHandler(this.SecMsgAuthRevoke_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblKeyIds;
        public System.Windows.Forms.TextBox txtKeyIds;
        public System.Windows.Forms.TextBox txtActionId;
        private System.Windows.Forms.Label label2;
    }
}
