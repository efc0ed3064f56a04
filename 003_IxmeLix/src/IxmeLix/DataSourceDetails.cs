/*
 * Binds one DataSource to a form of text boxes and a location-type combo, and writes each edit
 * straight back into that object. LoadDataSource must run first, since every handler returns early
 * until a source is bound. Name and the location boxes are stored on each keystroke, while Id,
 * Flags and the sizes are stored only when their Validating check passes. The combo index maps to
 * Type, and Type decides whether Location holds one or two strings and how many boxes are shown.
 * DataChanged is raised after every stored change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using static IxmeLix.SecureLocalCommunication;

namespace IxmeLix
{
    public class DataSourceDetails : UserControl
    {
        /// <summary>
        /// Raised after each successful write into the bound DataSource, including writes triggered
        /// while LoadDataSource fills the boxes.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Null until LoadDataSource runs, so events raised before that, such as those from
        /// designer setup, change nothing.
        /// </summary>
        private DataSource _dataSource = null;

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox txtName;
        private Label lblFlags;
        private TextBox txtFlags;
        private Label lblMinSize;
        private TextBox txtMinSize;
        private Label lblMaxSize;
        private TextBox txtMaxSize;
        private Label lblLocationHeader;
        private Label lblLocationType;
        private ComboBox cmbLocationType;
        private TextBox txtLocation1;
        private TextBox txtLocation2;
        private TextBox txtLocation3;
        private TextBox txtId;
        private Label lblId;

        /// <summary>
        /// The combo shows only these four entries, and the selected index plus one is the stored
        /// Type. Index 1, UEFI_GUID_VAR, is therefore Type 2, the only type that uses two location
        /// boxes.
        /// </summary>
        private static readonly string[] LocationTypeItems = new string[]
        {
        "UEFI_VAR",
        "UEFI_GUID_VAR",
        "FILE",
        "FILE_PATH"
        };

        public DataSourceDetails()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            cmbLocationType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Clearing drops the designer's list, which starts with an extra None entry, so combo
            // indices line up with LocationTypeItems.
            cmbLocationType.Items.Clear();
            cmbLocationType.Items.AddRange(LocationTypeItems);

            cmbLocationType.SelectedIndexChanged += cmbLocationType_SelectedIndexChanged;
            txtLocation1.TextChanged += TxtLocation1_TextChanged;
            txtLocation2.TextChanged += TxtLocation2_TextChanged;

            if (txtLocation3 != null)
            {
                txtLocation3.Visible = false;
            }
        }

        /// <summary>
        /// _dataSource is assigned before the boxes are filled, so setting txtName.Text here
        /// already runs txtName_TextChanged and raises DataChanged.
        /// </summary>
        public void LoadDataSource(DataSource dataSource)
        {
            _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));

            txtName.Text = _dataSource.Name;
            txtId.Text = _dataSource.Id.ToString();
            txtFlags.Text = "0x" + _dataSource.Flags.ToString("x2");
            txtMinSize.Text = _dataSource.MinSize.ToString();
            txtMaxSize.Text = _dataSource.MaxSize.ToString();

            txtFlags.Validating += txtFlags_Validating;
            txtMinSize.Validating += txtMinSize_Validating;
            txtMaxSize.Validating += txtMaxSize_Validating;

            // Clamps Type to a valid index: Type 3 gives index 2 (FILE), Type 0 gives 0
            // (UEFI_VAR), Type 9 gives 3 (FILE_PATH). When the index changes, SelectedIndexChanged
            // writes Type back as index + 1, so a Type of 0 is stored as 1.
            int idx = Math.Min(Math.Max(_dataSource.Type - 1, 0), LocationTypeItems.Length - 1);
            cmbLocationType.SelectedIndex = idx;

            // Needed even after setting SelectedIndex, because SelectedIndexChanged does not fire
            // when the index is unchanged.
            RefreshLocationSection();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }
            _dataSource.Name = txtName.Text;

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Skips work when an earlier handler has already cancelled. On text that is not a GUID it
        /// cancels, which keeps focus in the box and leaves Id at its old value.
        /// </summary>
        private void txtId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }
            if (e.Cancel)
            {
                return;
            }

            if (Guid.TryParse(txtId.Text, out Guid newGuid))
            {
                _dataSource.Id = newGuid;
            
                DataChanged?.Invoke(this, EventArgs.Empty);

            }
            else
            {
                QuasaliaUtil.Msg.Error("Invalid GUID format.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        private void txtFlags_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }
            uint newValue;

            // Only parsed values from 0 to 255 are stored, which makes the byte cast lossless.
            if (QuasaliaUtil.Misc.ParseInt(txtFlags.Text, out newValue) && newValue >= 0 && newValue <= 255)
            {
                _dataSource.Flags = (byte)newValue;

                DataChanged?.Invoke(this, EventArgs.Empty);

                // Rewrites the box in two-digit hex after storing, so an entered 10 is shown as
                // 0x0a.
                txtFlags.Text = "0x" + _dataSource.Flags.ToString("x2");
            }
            else
            {
                QuasaliaUtil.Msg.Error("Flags must be a valid byte value, greater than 0 and less than or equal to 255.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        private void txtMinSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }

            uint newValue;

            // Stores the whole parsed uint. When parsing fails, MinSize keeps its old value and
            // the cancel keeps focus in the box.
            if (QuasaliaUtil.Misc.ParseInt(txtMinSize.Text, out newValue) && newValue >= 0 && newValue <= uint.MaxValue)
            {
                _dataSource.MinSize = newValue;
            
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                QuasaliaUtil.Msg.Error("MinSize must be a valid 16-bit value, greater than or equal to 0 and less than or equal to 65535.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        private void txtMaxSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }
            uint newValue;

            if (QuasaliaUtil.Misc.ParseInt(txtMaxSize.Text, out newValue) && newValue >= 0 && newValue <= uint.MaxValue)
            {
                _dataSource.MaxSize = newValue;
                
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                QuasaliaUtil.Msg.Error("MaxSize must be a valid 16-bit value, greater than or equal to 0 and less than or equal to 65535.", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Type is written first because ResizeLocationForType and RefreshLocationSection both read
        /// it. Resizing runs before refreshing so the boxes show the resized array.
        /// </summary>
        private void cmbLocationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }

            int idx = Math.Max(0, cmbLocationType.SelectedIndex);
            _dataSource.Type = (byte)(idx + 1); // properties are 1-based

            ResizeLocationForType();
            RefreshLocationSection();

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Treats a null Location as empty and shows missing or null entries as empty text. Setting
        /// txtLocation1.Text fires TxtLocation1_TextChanged when the text differs, which writes the
        /// value back into Location.
        /// </summary>
        private void RefreshLocationSection()
        {
            // Always use 1 or 2 boxes depending on Type
            if (_dataSource == null)
            {
                return;
            }

            bool needsTwo = (_dataSource.Type == 2);
            txtLocation1.Visible = true;
            txtLocation2.Visible = needsTwo;
            if (txtLocation3 != null)
            {
                txtLocation3.Visible = false;
            }

            var loc = _dataSource.Location ?? Array.Empty<string>();

            txtLocation1.Text = (loc.Length >= 1 ? loc[0] : string.Empty) ?? string.Empty;
            txtLocation2.Text = (needsTwo && loc.Length >= 2 ? loc[1] : string.Empty) ?? string.Empty;
        }

        private void TxtLocation1_TextChanged(object sender, EventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }
            string v1 = txtLocation1.Text ?? string.Empty;

            // The first edit on a null or empty Location creates a one-element array. Otherwise
            // element 0 is overwritten in place.
            if ((_dataSource.Location ?? Array.Empty<string>()).Length == 0)
            {
                _dataSource.Location = new[] { v1 };
            }
            else
            {
                _dataSource.Location[0] = v1;
            }

            // Single-box types keep only the first entry: {"a","b"} with Type 4 becomes {"a"}.
            if (_dataSource.Type != 2 && _dataSource.Location.Length > 1)
            {
                _dataSource.Location = _dataSource.Location.Take(1).ToArray();
            }

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TxtLocation2_TextChanged(object sender, EventArgs e)
        {
            if (_dataSource == null)
            {
                return;
            }

            // For types other than 2 the second box is hidden and its text is never stored.
            if (_dataSource.Type != 2)
            {
                txtLocation2.Visible = false;
                return;
            }

            string v2 = txtLocation2.Text ?? string.Empty;
            var loc = _dataSource.Location ?? Array.Empty<string>();

            // Growing the array keeps the first entry: Location {"a"} plus a typed "b" becomes
            // {"a","b"}.
            if (loc.Length < 2)
            {
                string first = (loc.Length >= 1) ? loc[0] : string.Empty;
                _dataSource.Location = new[] { first, v2 };
            }
            else
            {
                _dataSource.Location[1] = v2;
            }

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requires a bound _dataSource; its only caller checks for that first. An array already
        /// the right length is left untouched, nulls included. Otherwise it is rebuilt with nulls
        /// turned into empty strings: a null Location with Type 2 becomes {"",""}, and {"a","b"}
        /// with Type 1 becomes {"a"}.
        /// </summary>
        private void ResizeLocationForType()
        {
            int need = (_dataSource.Type == 2) ? 2 : 1;
            var loc = _dataSource.Location ?? Array.Empty<string>();

            if (loc.Length == need)
            {
                return;
            }

            if (need == 1)
            {
                string v1 = (loc.Length >= 1) ? (loc[0] ?? string.Empty) : string.Empty;
                _dataSource.Location = new[] { v1 };
            }
            else
            {
                string v1 = (loc.Length >= 1) ? (loc[0] ?? string.Empty) : string.Empty;
                string v2 = (loc.Length >= 2) ? (loc[1] ?? string.Empty) : string.Empty;
                _dataSource.Location = new[] { v1, v2 };
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. txtLocation3 is created hidden, and no code here ever shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblFlags = new Label();
            this.txtFlags = new TextBox();
            this.lblMinSize = new Label();
            this.txtMinSize = new TextBox();
            this.lblMaxSize = new Label();
            this.txtMaxSize = new TextBox();
            this.lblLocationHeader = new Label();
            this.lblLocationType = new Label();
            this.cmbLocationType = new ComboBox();
            this.txtLocation1 = new TextBox();
            this.txtLocation2 = new TextBox();
            this.txtLocation3 = new TextBox();
            this.txtId = new TextBox();
            this.lblId = new Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(6, 13);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(42, 15);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(67, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(363, 23);
            this.txtName.TabIndex = 10;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // lblFlags
            // 
            this.lblFlags.AutoSize = true;
            this.lblFlags.Location = new System.Drawing.Point(229, 71);
            this.lblFlags.Name = "lblFlags";
            this.lblFlags.Size = new System.Drawing.Size(37, 15);
            this.lblFlags.TabIndex = 4;
            this.lblFlags.Text = "Flags:";
            // 
            // txtFlags
            // 
            this.txtFlags.Location = new System.Drawing.Point(290, 68);
            this.txtFlags.Name = "txtFlags";
            this.txtFlags.Size = new System.Drawing.Size(140, 23);
            this.txtFlags.TabIndex = 20;
            // 
            // lblMinSize
            // 
            this.lblMinSize.AutoSize = true;
            this.lblMinSize.Location = new System.Drawing.Point(6, 100);
            this.lblMinSize.Name = "lblMinSize";
            this.lblMinSize.Size = new System.Drawing.Size(54, 15);
            this.lblMinSize.TabIndex = 6;
            this.lblMinSize.Text = "Min Size:";
            // 
            // txtMinSize
            // 
            this.txtMinSize.Location = new System.Drawing.Point(67, 97);
            this.txtMinSize.Name = "txtMinSize";
            this.txtMinSize.Size = new System.Drawing.Size(140, 23);
            this.txtMinSize.TabIndex = 25;
            // 
            // lblMaxSize
            // 
            this.lblMaxSize.AutoSize = true;
            this.lblMaxSize.Location = new System.Drawing.Point(229, 100);
            this.lblMaxSize.Name = "lblMaxSize";
            this.lblMaxSize.Size = new System.Drawing.Size(55, 15);
            this.lblMaxSize.TabIndex = 8;
            this.lblMaxSize.Text = "Max Size:";
            // 
            // txtMaxSize
            // 
            this.txtMaxSize.Location = new System.Drawing.Point(290, 97);
            this.txtMaxSize.Name = "txtMaxSize";
            this.txtMaxSize.Size = new System.Drawing.Size(140, 23);
            this.txtMaxSize.TabIndex = 30;
            // 
            // lblLocationHeader
            // 
            this.lblLocationHeader.AutoSize = true;
            this.lblLocationHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLocationHeader.Location = new System.Drawing.Point(6, 135);
            this.lblLocationHeader.Name = "lblLocationHeader";
            this.lblLocationHeader.Size = new System.Drawing.Size(60, 13);
            this.lblLocationHeader.TabIndex = 10;
            this.lblLocationHeader.Text = "Location:";
            // 
            // lblLocationType
            // 
            this.lblLocationType.AutoSize = true;
            this.lblLocationType.Location = new System.Drawing.Point(6, 71);
            this.lblLocationType.Name = "lblLocationType";
            this.lblLocationType.Size = new System.Drawing.Size(35, 15);
            this.lblLocationType.TabIndex = 11;
            this.lblLocationType.Text = "Type:";
            // 
            // cmbLocationType
            // 
            this.cmbLocationType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLocationType.Items.AddRange(new object[] {
            "None",
            "UEFI_VAR",
            "UEFI_GUID_VAR",
            "FILE",
            "FILE_PATH"});
            this.cmbLocationType.Location = new System.Drawing.Point(67, 68);
            this.cmbLocationType.Name = "cmbLocationType";
            this.cmbLocationType.Size = new System.Drawing.Size(140, 23);
            this.cmbLocationType.TabIndex = 15;
            this.cmbLocationType.SelectedIndexChanged += new EventHandler(this.cmbLocationType_SelectedIndexChanged);
            // 
            // txtLocation1
            // 
            this.txtLocation1.Location = new System.Drawing.Point(9, 156);
            this.txtLocation1.Name = "txtLocation1";
            this.txtLocation1.Size = new System.Drawing.Size(421, 23);
            this.txtLocation1.TabIndex = 35;
            // 
            // txtLocation2
            // 
            this.txtLocation2.Location = new System.Drawing.Point(9, 185);
            this.txtLocation2.Name = "txtLocation2";
            this.txtLocation2.Size = new System.Drawing.Size(421, 23);
            this.txtLocation2.TabIndex = 40;
            this.txtLocation2.Visible = false;
            // 
            // txtLocation3
            // 
            this.txtLocation3.Location = new System.Drawing.Point(9, 214);
            this.txtLocation3.Name = "txtLocation3";
            this.txtLocation3.Size = new System.Drawing.Size(421, 23);
            this.txtLocation3.TabIndex = 45;
            this.txtLocation3.Visible = false;
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(67, 39);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(363, 23);
            this.txtId.TabIndex = 47;
            this.txtId.Validating += new System.ComponentModel.CancelEventHandler(this.txtId_Validating);
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(6, 42);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(20, 15);
            this.lblId.TabIndex = 46;
            this.lblId.Text = "Id:";
            // 
            // DataSourceDetails
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtLocation3);
            this.Controls.Add(this.txtLocation2);
            this.Controls.Add(this.txtLocation1);
            this.Controls.Add(this.cmbLocationType);
            this.Controls.Add(this.lblLocationType);
            this.Controls.Add(this.lblLocationHeader);
            this.Controls.Add(this.txtMaxSize);
            this.Controls.Add(this.lblMaxSize);
            this.Controls.Add(this.txtMinSize);
            this.Controls.Add(this.lblMinSize);
            this.Controls.Add(this.txtFlags);
            this.Controls.Add(this.lblFlags);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DataSourceDetails";
            this.Size = new System.Drawing.Size(440, 247);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
