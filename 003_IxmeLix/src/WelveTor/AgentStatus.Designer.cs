namespace WelveTor
{
    partial class AgentStatus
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblAgentStatus = new System.Windows.Forms.Label();
            this.lblRpcnetStatus = new System.Windows.Forms.Label();
            this.lblRpcnetpStatus = new System.Windows.Forms.Label();
            this.lblDashPerStatus = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtRpcnetPath = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtRpcnetpPath = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtDashEsn = new System.Windows.Forms.TextBox();
            this.lblDashPerStatusNotes = new System.Windows.Forms.Label();
            this.lblDashEsnNotes = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.lblAgentStatusNotes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblAgentStatus
            // 
            this.lblAgentStatus.Location = new System.Drawing.Point(116, 78);
            this.lblAgentStatus.Name = "lblAgentStatus";
            this.lblAgentStatus.Size = new System.Drawing.Size(156, 15);
            this.lblAgentStatus.TabIndex = 49;
            this.lblAgentStatus.Text = "lblAgentStatus ";
            // 
            // lblRpcnetStatus
            // 
            this.lblRpcnetStatus.Location = new System.Drawing.Point(116, 54);
            this.lblRpcnetStatus.Name = "lblRpcnetStatus";
            this.lblRpcnetStatus.Size = new System.Drawing.Size(153, 15);
            this.lblRpcnetStatus.TabIndex = 48;
            this.lblRpcnetStatus.Text = "lblRpcnetStatus";
            // 
            // lblRpcnetpStatus
            // 
            this.lblRpcnetpStatus.Location = new System.Drawing.Point(116, 36);
            this.lblRpcnetpStatus.Name = "lblRpcnetpStatus";
            this.lblRpcnetpStatus.Size = new System.Drawing.Size(153, 15);
            this.lblRpcnetpStatus.TabIndex = 47;
            this.lblRpcnetpStatus.Text = "lblRpcnetpStatus";
            // 
            // lblDashPerStatus
            // 
            this.lblDashPerStatus.Location = new System.Drawing.Point(116, 0);
            this.lblDashPerStatus.Name = "lblDashPerStatus";
            this.lblDashPerStatus.Size = new System.Drawing.Size(153, 15);
            this.lblDashPerStatus.TabIndex = 46;
            this.lblDashPerStatus.Text = "lblDashPerStatus";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 78);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(77, 15);
            this.label19.TabIndex = 45;
            this.label19.Text = "Agent Status:";
            // 
            // txtRpcnetPath
            // 
            this.txtRpcnetPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRpcnetPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRpcnetPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtRpcnetPath.Location = new System.Drawing.Point(278, 54);
            this.txtRpcnetPath.Name = "txtRpcnetPath";
            this.txtRpcnetPath.ReadOnly = true;
            this.txtRpcnetPath.Size = new System.Drawing.Size(488, 16);
            this.txtRpcnetPath.TabIndex = 44;
            this.txtRpcnetPath.Text = "txtRpcnetPath";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(3, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(104, 15);
            this.label23.TabIndex = 36;
            this.label23.Text = "Persistence Status:";
            // 
            // txtRpcnetpPath
            // 
            this.txtRpcnetpPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRpcnetpPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRpcnetpPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtRpcnetpPath.Location = new System.Drawing.Point(278, 36);
            this.txtRpcnetpPath.Name = "txtRpcnetpPath";
            this.txtRpcnetpPath.ReadOnly = true;
            this.txtRpcnetpPath.Size = new System.Drawing.Size(488, 16);
            this.txtRpcnetpPath.TabIndex = 43;
            this.txtRpcnetpPath.Text = "txtRpcnetpPath";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 18);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(31, 15);
            this.label24.TabIndex = 37;
            this.label24.Text = "ESN:";
            // 
            // txtDashEsn
            // 
            this.txtDashEsn.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDashEsn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDashEsn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDashEsn.Location = new System.Drawing.Point(119, 18);
            this.txtDashEsn.Name = "txtDashEsn";
            this.txtDashEsn.ReadOnly = true;
            this.txtDashEsn.Size = new System.Drawing.Size(153, 16);
            this.txtDashEsn.TabIndex = 38;
            this.txtDashEsn.Text = "txtDashEsn";
            // 
            // lblDashPerStatusNotes
            // 
            this.lblDashPerStatusNotes.AutoSize = true;
            this.lblDashPerStatusNotes.Location = new System.Drawing.Point(275, 0);
            this.lblDashPerStatusNotes.Name = "lblDashPerStatusNotes";
            this.lblDashPerStatusNotes.Size = new System.Drawing.Size(126, 15);
            this.lblDashPerStatusNotes.TabIndex = 39;
            this.lblDashPerStatusNotes.Text = "lblDashPerStatusNotes";
            // 
            // lblDashEsnNotes
            // 
            this.lblDashEsnNotes.AutoSize = true;
            this.lblDashEsnNotes.Location = new System.Drawing.Point(275, 18);
            this.lblDashEsnNotes.Name = "lblDashEsnNotes";
            this.lblDashEsnNotes.Size = new System.Drawing.Size(95, 15);
            this.lblDashEsnNotes.TabIndex = 40;
            this.lblDashEsnNotes.Text = "lblDashEsnNotes";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(3, 36);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(94, 15);
            this.label28.TabIndex = 41;
            this.label28.Text = "Rpcnetp Service:";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(3, 54);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(87, 15);
            this.label29.TabIndex = 42;
            this.label29.Text = "Rpcnet Service:";
            // 
            // lblAgentStatusNotes
            // 
            this.lblAgentStatusNotes.AutoSize = true;
            this.lblAgentStatusNotes.Location = new System.Drawing.Point(275, 78);
            this.lblAgentStatusNotes.Name = "lblAgentStatusNotes";
            this.lblAgentStatusNotes.Size = new System.Drawing.Size(118, 15);
            this.lblAgentStatusNotes.TabIndex = 50;
            this.lblAgentStatusNotes.Text = "lblAgentStatusNotes ";
            // 
            // AgentStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblAgentStatusNotes);
            this.Controls.Add(this.lblAgentStatus);
            this.Controls.Add(this.lblRpcnetStatus);
            this.Controls.Add(this.lblRpcnetpStatus);
            this.Controls.Add(this.lblDashPerStatus);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.txtRpcnetPath);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.txtRpcnetpPath);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.txtDashEsn);
            this.Controls.Add(this.lblDashPerStatusNotes);
            this.Controls.Add(this.lblDashEsnNotes);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.label29);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AgentStatus";
            this.Size = new System.Drawing.Size(780, 97);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Label lblAgentStatus;
        private System.Windows.Forms.Label lblRpcnetStatus;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtRpcnetPath;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtRpcnetpPath;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtDashEsn;
        private System.Windows.Forms.Label lblDashPerStatusNotes;
        private System.Windows.Forms.Label lblDashEsnNotes;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label lblRpcnetpStatus;
        private System.Windows.Forms.Label lblDashPerStatus;
        private System.Windows.Forms.Label lblAgentStatusNotes;
    }
}
