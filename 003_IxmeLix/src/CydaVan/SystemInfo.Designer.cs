namespace CydaVan
{
	partial class SystemInfo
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
			this.tabSystemInfo = new System.Windows.Forms.TabControl();
			this.tabInventory = new System.Windows.Forms.TabPage();
			this.txtInventory = new System.Windows.Forms.TextBox();
			this.tabSysInfo = new System.Windows.Forms.TabPage();
			this.txtSysInfo = new System.Windows.Forms.TextBox();
			this.tabBiosInfo = new System.Windows.Forms.TabPage();
			this.txtBiosInfo = new System.Windows.Forms.TextBox();
			this.tabOsInfo = new System.Windows.Forms.TabPage();
			this.txtOsInfo = new System.Windows.Forms.TextBox();
			this.tabSystemInfo.SuspendLayout();
			this.tabInventory.SuspendLayout();
			this.tabSysInfo.SuspendLayout();
			this.tabBiosInfo.SuspendLayout();
			this.tabOsInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabSystemInfo
			// 
			this.tabSystemInfo.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tabSystemInfo.Controls.Add(this.tabInventory);
			this.tabSystemInfo.Controls.Add(this.tabSysInfo);
			this.tabSystemInfo.Controls.Add(this.tabBiosInfo);
			this.tabSystemInfo.Controls.Add(this.tabOsInfo);
			this.tabSystemInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabSystemInfo.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabSystemInfo.ItemSize = new System.Drawing.Size(30, 120);
			this.tabSystemInfo.Location = new System.Drawing.Point(0, 0);
			this.tabSystemInfo.Multiline = true;
			this.tabSystemInfo.Name = "tabSystemInfo";
			this.tabSystemInfo.SelectedIndex = 0;
			this.tabSystemInfo.Size = new System.Drawing.Size(770, 380);
			this.tabSystemInfo.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabSystemInfo.TabIndex = 1;
			this.tabSystemInfo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
			// 
			// tabInventory
			// 
			this.tabInventory.Controls.Add(this.txtInventory);
			this.tabInventory.Location = new System.Drawing.Point(124, 4);
			this.tabInventory.Name = "tabInventory";
			this.tabInventory.Padding = new System.Windows.Forms.Padding(3);
			this.tabInventory.Size = new System.Drawing.Size(642, 372);
			this.tabInventory.TabIndex = 0;
			this.tabInventory.Text = "Inventory Info";
			this.tabInventory.UseVisualStyleBackColor = true;
			// 
			// txtInventory
			// 
			this.txtInventory.BackColor = System.Drawing.SystemColors.Control;
			this.txtInventory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtInventory.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtInventory.Location = new System.Drawing.Point(3, 3);
			this.txtInventory.Multiline = true;
			this.txtInventory.Name = "txtInventory";
			this.txtInventory.ReadOnly = true;
			this.txtInventory.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtInventory.Size = new System.Drawing.Size(636, 366);
			this.txtInventory.TabIndex = 26;
			// 
			// tabSysInfo
			// 
			this.tabSysInfo.Controls.Add(this.txtSysInfo);
			this.tabSysInfo.Location = new System.Drawing.Point(124, 4);
			this.tabSysInfo.Name = "tabSysInfo";
			this.tabSysInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabSysInfo.Size = new System.Drawing.Size(642, 372);
			this.tabSysInfo.TabIndex = 1;
			this.tabSysInfo.Text = "Computer System";
			this.tabSysInfo.UseVisualStyleBackColor = true;
			// 
			// txtSysInfo
			// 
			this.txtSysInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSysInfo.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSysInfo.Location = new System.Drawing.Point(3, 3);
			this.txtSysInfo.Multiline = true;
			this.txtSysInfo.Name = "txtSysInfo";
			this.txtSysInfo.ReadOnly = true;
			this.txtSysInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSysInfo.Size = new System.Drawing.Size(636, 366);
			this.txtSysInfo.TabIndex = 27;
			// 
			// tabBiosInfo
			// 
			this.tabBiosInfo.Controls.Add(this.txtBiosInfo);
			this.tabBiosInfo.Location = new System.Drawing.Point(124, 4);
			this.tabBiosInfo.Name = "tabBiosInfo";
			this.tabBiosInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabBiosInfo.Size = new System.Drawing.Size(642, 372);
			this.tabBiosInfo.TabIndex = 2;
			this.tabBiosInfo.Text = "BIOS Info";
			this.tabBiosInfo.UseVisualStyleBackColor = true;
			// 
			// txtBiosInfo
			// 
			this.txtBiosInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBiosInfo.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtBiosInfo.Location = new System.Drawing.Point(3, 3);
			this.txtBiosInfo.Multiline = true;
			this.txtBiosInfo.Name = "txtBiosInfo";
			this.txtBiosInfo.ReadOnly = true;
			this.txtBiosInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtBiosInfo.Size = new System.Drawing.Size(636, 366);
			this.txtBiosInfo.TabIndex = 27;
			// 
			// tabOsInfo
			// 
			this.tabOsInfo.Controls.Add(this.txtOsInfo);
			this.tabOsInfo.Location = new System.Drawing.Point(124, 4);
			this.tabOsInfo.Name = "tabOsInfo";
			this.tabOsInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabOsInfo.Size = new System.Drawing.Size(642, 372);
			this.tabOsInfo.TabIndex = 3;
			this.tabOsInfo.Text = "OS Info";
			this.tabOsInfo.UseVisualStyleBackColor = true;
			// 
			// txtOsInfo
			// 
			this.txtOsInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtOsInfo.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtOsInfo.Location = new System.Drawing.Point(3, 3);
			this.txtOsInfo.Multiline = true;
			this.txtOsInfo.Name = "txtOsInfo";
			this.txtOsInfo.ReadOnly = true;
			this.txtOsInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtOsInfo.Size = new System.Drawing.Size(636, 366);
			this.txtOsInfo.TabIndex = 27;
			// 
			// SystemInfo
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.tabSystemInfo);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "SystemInfo";
			this.Size = new System.Drawing.Size(770, 380);
			this.tabSystemInfo.ResumeLayout(false);
			this.tabInventory.ResumeLayout(false);
			this.tabInventory.PerformLayout();
			this.tabSysInfo.ResumeLayout(false);
			this.tabSysInfo.PerformLayout();
			this.tabBiosInfo.ResumeLayout(false);
			this.tabBiosInfo.PerformLayout();
			this.tabOsInfo.ResumeLayout(false);
			this.tabOsInfo.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabSystemInfo;
		private System.Windows.Forms.TabPage tabInventory;
		private System.Windows.Forms.TabPage tabSysInfo;
		private System.Windows.Forms.TabPage tabBiosInfo;
		private System.Windows.Forms.TabPage tabOsInfo;
		private System.Windows.Forms.TextBox txtInventory;
		private System.Windows.Forms.TextBox txtSysInfo;
		private System.Windows.Forms.TextBox txtBiosInfo;
		private System.Windows.Forms.TextBox txtOsInfo;
	}
}
