/*
 * Edits one Feature in place. LoadFeature binds the feature and fills the boxes. The Validating
 * handlers for Flags, Feature ID and Name store a value only when it parses or is non-blank, and
 * otherwise cancel to keep focus in the box. The buttons make a new GUID, regenerate the key, or
 * append a DataSource to the feature. Every stored change raises DataChanged, and a new data
 * source raises DataSourceAdded with the new instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static IxmeLix.SecureLocalCommunication;

namespace IxmeLix
{
    public class FeatureDetails : UserControl
    {
        public event EventHandler DataChanged;
        public event EventHandler<DataSource> DataSourceAdded;

        /// <summary>
        /// Only btnAddDataSource_Click checks this for null; the other handlers use it directly, so
        /// LoadFeature must run before the user can edit.
        /// </summary>
        private Feature _feature = null;

        private System.ComponentModel.IContainer components = null;
        private Label lblFeatureId;
        private TextBox txtFeatureId;
        private Button btnNewGuid;
        private Label lblFlags;
        private TextBox txtFlags;
        private Label lblEncryptionKey;
        private TextBox txtEncryptionKey;
        private Button btnGenerateKey;
        private Label lblDataSourcesHeader;
        private Button btnAddDataSource;
        private Label label1;
        private TextBox txtName;

        public FeatureDetails()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // These handlers are wired once here, so each Validating event runs its handler a
            // single time.
            txtFlags.Validating += txtFlags_Validating;
            txtFeatureId.Validating += TxtFeatureId_Validating;
            txtName.Validating += TxtName_Validating;
        }

        private void txtFlags_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            uint newValue;

            // On a parse failure Flags is left unchanged and the cancel keeps focus in the box.
            if (!QuasaliaUtil.Misc.ParseInt(txtFlags.Text, out newValue))
            {
                QuasaliaUtil.Msg.Error("Flags must be a valid unsigned integer.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
                return;
            }

            _feature.Flags = newValue;

            DataChanged?.Invoke(this, EventArgs.Empty);

            // Rewrites the box as eight hex digits, so 255 is shown as 0x000000ff.
            txtFlags.Text = "0x" + _feature.Flags.ToString("x8");
        }

        private void TxtFeatureId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Guid newGuid;

            if (!Guid.TryParse(txtFeatureId.Text, out newGuid))
            {
                QuasaliaUtil.Msg.Error("Feature ID must be a valid GUID.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
                return;
            }

            _feature.FeatureId = newGuid;
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TxtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The name is stored trimmed, and text that is empty or only whitespace is rejected.
            string name = (txtName?.Text ?? string.Empty).Trim();

            if (string.IsNullOrWhiteSpace(name))
            {
                QuasaliaUtil.Msg.Error("Feature Name cannot be empty.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
                return;
            }

            _feature.Name = name;

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Setting txtName.Text after binding fires txtName_TextChanged, which stores the trimmed
        /// name and raises DataChanged during the load itself.
        /// </summary>
        public void LoadFeature(Feature feature)
        {
            _feature = feature ?? throw new ArgumentNullException(nameof(feature));

            txtFeatureId.Text = _feature.FeatureId.ToString();
            txtName.Text = _feature.Name;
            txtFlags.Text = "0x" + _feature.Flags.ToString("x8");
            txtEncryptionKey.Text = _feature.EncryptionKey;
        }

        private void btnNewGuid_Click(object sender, EventArgs e)
        {
            _feature.FeatureId = Guid.NewGuid();
            txtFeatureId.Text = _feature.FeatureId.ToString();

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void btnGenerateKey_Click(object sender, EventArgs e)
        {
            // The key box is read-only, so this button is the only way this control changes the
            // key. The box then shows the feature's new EncryptionKey.
            _feature.RegenerateKey(256);
            txtEncryptionKey.Text = _feature.EncryptionKey;

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void btnAddDataSource_Click(object sender, EventArgs e)
        {
            if (_feature == null)
            {
                return;
            }
            // The new source has only its Name set. It is appended to the feature's list and
            // passed out through DataSourceAdded; DataChanged is not raised here.
            DataSource dataSource = new DataSource
            {
                Name = "New DataSource"
            };

            _feature.DataSources.Add(dataSource);

            DataSourceAdded?.Invoke(this, dataSource);
        }

        /// <summary>
        /// Runs on each keystroke and skips blank text, so Name keeps its last non-blank value
        /// until Validating rejects the empty box.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            string name = (txtName?.Text ?? string.Empty).Trim();

            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            _feature.Name = name;

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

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
            this.lblFeatureId = new Label();
            this.txtFeatureId = new TextBox();
            this.btnNewGuid = new Button();
            this.lblFlags = new Label();
            this.txtFlags = new TextBox();
            this.lblEncryptionKey = new Label();
            this.txtEncryptionKey = new TextBox();
            this.btnGenerateKey = new Button();
            this.lblDataSourcesHeader = new Label();
            this.btnAddDataSource = new Button();
            this.label1 = new Label();
            this.txtName = new TextBox();
            this.SuspendLayout();
            // 
            // lblFeatureId
            // 
            this.lblFeatureId.AutoSize = true;
            this.lblFeatureId.Location = new Point(5, 76);
            this.lblFeatureId.Name = "lblFeatureId";
            this.lblFeatureId.Size = new Size(63, 15);
            this.lblFeatureId.TabIndex = 0;
            this.lblFeatureId.Text = "Feature ID:";
            // 
            // txtFeatureId
            // 
            this.txtFeatureId.Location = new Point(8, 94);
            this.txtFeatureId.Name = "txtFeatureId";
            this.txtFeatureId.Size = new Size(332, 23);
            this.txtFeatureId.TabIndex = 30;
            // 
            // btnNewGuid
            // 
            this.btnNewGuid.Location = new Point(346, 94);
            this.btnNewGuid.Name = "btnNewGuid";
            this.btnNewGuid.Size = new Size(86, 24);
            this.btnNewGuid.TabIndex = 40;
            this.btnNewGuid.Text = "New GUID";
            this.btnNewGuid.UseVisualStyleBackColor = true;
            this.btnNewGuid.Click += new EventHandler(this.btnNewGuid_Click);
            // 
            // lblFlags
            // 
            this.lblFlags.AutoSize = true;
            this.lblFlags.Location = new Point(5, 38);
            this.lblFlags.Name = "lblFlags";
            this.lblFlags.Size = new Size(37, 15);
            this.lblFlags.TabIndex = 3;
            this.lblFlags.Text = "Flags:";
            // 
            // txtFlags
            // 
            this.txtFlags.Location = new Point(53, 35);
            this.txtFlags.Name = "txtFlags";
            this.txtFlags.Size = new Size(71, 23);
            this.txtFlags.TabIndex = 20;
            // 
            // lblEncryptionKey
            // 
            this.lblEncryptionKey.AutoSize = true;
            this.lblEncryptionKey.Location = new Point(5, 130);
            this.lblEncryptionKey.Name = "lblEncryptionKey";
            this.lblEncryptionKey.Size = new Size(89, 15);
            this.lblEncryptionKey.TabIndex = 5;
            this.lblEncryptionKey.Text = "Encryption Key:";
            // 
            // txtEncryptionKey
            // 
            this.txtEncryptionKey.Location = new Point(8, 148);
            this.txtEncryptionKey.Name = "txtEncryptionKey";
            this.txtEncryptionKey.ReadOnly = true;
            this.txtEncryptionKey.Size = new Size(332, 23);
            this.txtEncryptionKey.TabIndex = 50;
            // 
            // btnGenerateKey
            // 
            this.btnGenerateKey.Location = new Point(346, 148);
            this.btnGenerateKey.Name = "btnGenerateKey";
            this.btnGenerateKey.Size = new Size(86, 24);
            this.btnGenerateKey.TabIndex = 60;
            this.btnGenerateKey.Text = "Generate Key";
            this.btnGenerateKey.UseVisualStyleBackColor = true;
            this.btnGenerateKey.Click += new EventHandler(this.btnGenerateKey_Click);
            // 
            // lblDataSourcesHeader
            // 
            this.lblDataSourcesHeader.AutoSize = true;
            this.lblDataSourcesHeader.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblDataSourcesHeader.Location = new Point(5, 190);
            this.lblDataSourcesHeader.Name = "lblDataSourcesHeader";
            this.lblDataSourcesHeader.Size = new Size(88, 13);
            this.lblDataSourcesHeader.TabIndex = 8;
            this.lblDataSourcesHeader.Text = "Data Sources:";
            // 
            // btnAddDataSource
            // 
            this.btnAddDataSource.Location = new Point(8, 206);
            this.btnAddDataSource.Name = "btnAddDataSource";
            this.btnAddDataSource.Size = new Size(116, 24);
            this.btnAddDataSource.TabIndex = 70;
            this.btnAddDataSource.Text = "Add Data Source";
            this.btnAddDataSource.UseVisualStyleBackColor = true;
            this.btnAddDataSource.Click += new EventHandler(this.btnAddDataSource_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(42, 15);
            this.label1.TabIndex = 10;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(53, 2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(379, 23);
            this.txtName.TabIndex = 10;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // FeatureDetails
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAddDataSource);
            this.Controls.Add(this.lblDataSourcesHeader);
            this.Controls.Add(this.btnGenerateKey);
            this.Controls.Add(this.txtEncryptionKey);
            this.Controls.Add(this.lblEncryptionKey);
            this.Controls.Add(this.txtFlags);
            this.Controls.Add(this.lblFlags);
            this.Controls.Add(this.btnNewGuid);
            this.Controls.Add(this.txtFeatureId);
            this.Controls.Add(this.lblFeatureId);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FeatureDetails";
            this.Size = new Size(440, 240);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
