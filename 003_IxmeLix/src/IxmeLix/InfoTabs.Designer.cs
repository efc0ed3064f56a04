namespace IxmeLix
{
    partial class InfoTabs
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
            this.tclInfo = new System.Windows.Forms.TabControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tclInfo
            // 
            this.tclInfo.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tclInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tclInfo.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tclInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tclInfo.ItemSize = new System.Drawing.Size(30, 120);
            this.tclInfo.Location = new System.Drawing.Point(0, 0);
            this.tclInfo.Multiline = true;
            this.tclInfo.Name = "tclInfo";
            this.tclInfo.SelectedIndex = 0;
            this.tclInfo.Size = new System.Drawing.Size(478, 267);
            this.tclInfo.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tclInfo.TabIndex = 62;
            this.tclInfo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tclInfo_DrawItem);
            this.tclInfo.SelectedIndexChanged += new System.EventHandler(this.tclInfo_SelectedIndexChanged);
            // 
            // InfoTabs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tclInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InfoTabs";
            this.Size = new System.Drawing.Size(478, 267);
            this.Load += new System.EventHandler(this.InfoTabs_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tclInfo;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
