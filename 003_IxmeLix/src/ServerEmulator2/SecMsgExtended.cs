/*
 * A settings panel for extended secure messages: it picks a vendor GUID backed by a plugin, shows
 * that vendor's handler status, and keeps a checkable list of vendor GUIDs. The constructor fills
 * the vendor combo from the shared Plugins table, so combo positions line up with Plugins.Values
 * and later lookups index the table by SelectedIndex. Entering the control rebuilds the list from
 * ExtMsgStatusList and LocalCommonGuidList and restores the last plugin saved in app settings.
 * Results go out through static members: Load Plugin sets Payload, and Leave fills ExtCommonCmd
 * and ExtCommonGuids unless the parent form was cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuasaliaUtil;
using Microsoft.Win32;

namespace ServerEmulator2
{
    public class SecMsgExtended : UserControl
    {

        #region Class variables

        /// <summary>
        /// Holds the vendor GUID's 16 bytes from Guid.ToByteArray followed by the plugin's response
        /// bytes; it is set only by a completed Load Plugin.
        /// </summary>
        public static byte[] Payload { get; set; }
        /// <summary>
        /// Gets the GUIDs checked in the list when the control is left; it is cleared each time the
        /// control is entered.
        /// </summary>
        public static List<Guid> ExtCommonGuids = new List<Guid>();
        /// <summary>
        /// Holds GUIDs added by hand; because it is static they survive new instances and are
        /// re-listed on every Enter.
        /// </summary>
        public static List<Guid> LocalCommonGuidList = new List<Guid>();
        /// <summary>
        /// Status per vendor GUID, read when listing GUIDs, showing handler info and seeding a
        /// plugin; when it is null nothing from it is shown.
        /// </summary>
        public SortedList<Guid, FwStatus.ExtMsgHandlerStatus> ExtMsgStatusList;
        public static string ExtCommonCmd;
        private Form parentForm;
        FwStatus FwStatusControl;
        /// <summary>
        /// Shares the plugin table with the one in CydaVan.SecMsg. It is keyed by vendor GUID and
        /// holds plugin objects that are reached only through reflection.
        /// </summary>
        public static SortedList<Guid, object> Plugins;

        #endregion

        #region Designer variables

        private IContainer components;
        private GroupBox groupBox1;
        private Label label16;
        private TextBox txtExtMsgStatusSize;
        private Label label5;
        private TextBox txtHandlerStatusSize;
        private TextBox txtExtStatus;
        private Label label10;
        private Label label4;
        private TextBox txtHandlerStatusFlags;
        private Label label3;
        private TextBox txtHandlerReturnStatus;
        private Button btnExtendedDelete;
        private Button btnExtendedAdd;
        private ColumnHeader colVendorGuids;
        private Label label2;
        private ComboBox cbxSecureMsgVendorGuid;
        private Label lblPluginName;
        private Button btnLoadPlugin;
        private Label lblVendorGuidMsg;
        private ToolTip toolTip1;
        public ComboBox cbxExtCommonCmd;
        public ListView lvVendorGuids;
        private ColumnHeader colName;

        #endregion

        #region Initialize class

        public SecMsgExtended(FwStatus fwStatusControl)
        {
            InitializeComponent();
            this.FwStatusControl = fwStatusControl;
            // Tag carries the validation delegate; ValidateMessage always returns true.
            this.Tag = new Func<bool>(ValidateMessage);

            Plugins = CydaVan.SecMsg.Plugins;

            foreach (var guid in Plugins.Keys)
            {
                this.cbxSecureMsgVendorGuid.Items.Add(guid.ToString());
            }
        }
        #endregion

        #region Handle control events

        private bool ValidateMessage()
        {
            return true;
        }

        /// <summary>
        /// Shows the stored handler status for a GUID. The boxes are first reset to zero text, so a
        /// GUID with no entry shows zeros and an empty extended status instead of the previous
        /// vendor's values.
        /// </summary>
        private void PopulateHandlerInfo(Guid g)
        {
            this.txtHandlerReturnStatus.Text = "0x00000000";
            this.txtHandlerStatusFlags.Text = "0x00000000";
            this.txtHandlerStatusSize.Text = "0x0000";
            this.txtExtStatus.Text = "";
            this.txtExtMsgStatusSize.Text = "";

            try
            {
                if (this.ExtMsgStatusList != null && this.ExtMsgStatusList.Keys.Contains(g))
                {
                    var o = this.ExtMsgStatusList[g];

                    this.txtHandlerReturnStatus.Text = "0x" + o.HandlerReturnStatus.ToString("x8");
                    this.txtHandlerStatusFlags.Text = "0x" + o.Flags.ToString("x8");
                    this.txtHandlerStatusSize.Text = "0x" + o.Size.ToString("x4");
                    if (o.ExtMsgStatusRaw != null) this.txtExtMsgStatusSize.Text = "0x" + o.ExtMsgStatusRaw.Length.ToString("x4");

                    // Three cases: a decoded payload is shown as hex, only raw bytes gives a
                    // corruption note plus the raw hex, and neither leaves the box empty.
                    if (o.ExtMsgStatusPayload == null)
                    {
                        if (o.ExtMsgStatusRaw != null)
                        {
                            this.txtExtStatus.Text = "ExtMsgStatus is corrupted or failed to decrypt.";
                            this.txtExtStatus.AppendText("\r\nRaw contents of ExtMsgStatus:\r\n" + Misc.Bin2HexText(o.ExtMsgStatusRaw, true, " ", false, 1024));
                        }
                    }
                    else
                    {
                        this.txtExtStatus.Text = Misc.Bin2HexText(o.ExtMsgStatusPayload, true, " ", false, 1024);
                    }

                    // The cast keeps only the low 16 bits, so 0x80000003 is interpreted as 0x0003.
                    toolTip1.SetToolTip(this.txtHandlerReturnStatus, DrasaNia.QuasaliaStatus.InterpretEfiStatus((ushort)o.HandlerReturnStatus, true));

                    // Bit 0 of Flags adds the extended-status-present tooltip; for example Flags
                    // 0x00000003 sets it and 0x00000002 does not.
                    if ((o.Flags & 1u) == 1u)
                    {
                        toolTip1.SetToolTip(this.txtHandlerStatusFlags, "QUASALIA_EXT_MSG_STATUS_PRESENT");
                    }
                }
            }
            catch (Exception ex)
            {
                this.txtExtStatus.Text = ex.Message;
            }
        }

        /// <summary>
        /// Reads the plugin's public field "Name" by reflection and returns it with a leading
        /// space. It returns an empty string when the GUID has no plugin, the plugin is null or the
        /// field is absent.
        /// </summary>
        private string GetPluginName(Guid vendorGuid)
        {
            if (!Plugins.TryGetValue(vendorGuid, out var plugin)) return string.Empty;
            if (plugin == null) return string.Empty;

            // Access the Name field from the plugin object
            var nameField = plugin.GetType().GetField("Name");
            var nameValue = nameField?.GetValue(plugin) as string;
            return nameValue != null ? " " + nameValue : string.Empty;
        }


        private void PopulateVendorGuidsFromStatusList()
        {
            if (ExtMsgStatusList == null) return;

            foreach (var kvp in this.ExtMsgStatusList)
            {
                var guid = kvp.Key;
                var pluginName = GetPluginName(guid);

                var item = this.lvVendorGuids.Items.Add(guid.ToString());
                item.Tag = guid;
                item.SubItems.Add(pluginName);
            }
        }

        /// <summary>
        /// Same reflection read as GetPluginName, without the space. When there is no Name field
        /// the label keeps its old text, and an exception sets "Unknown Plugin".
        /// </summary>
        private void SetPluginInfo(object plugin)
        {
            if (plugin == null) return;

            try
            {
                var nameField = plugin.GetType().GetField("Name");
                var nameValue = nameField?.GetValue(plugin) as string;
                if (nameValue != null)
                {
                    this.lblPluginName.Text = nameValue;
                }
            }
            catch (Exception e)
            {
                Log.New("Failed to set plugin info: " + e.Message);
                this.lblPluginName.Text = "Unknown Plugin";
            }
        }

        private void LoadPreviouslySelectedPlugin()
        {
            if (cbxSecureMsgVendorGuid.Items.Count == 0) return;

            try
            {
                // Clamps the saved index to the last item; a saved 5 with 3 vendors selects index
                // 2.
                var pluginIdx = Math.Min((int)RegKey.LoadAppSetting("CurrentPlugin", 0), cbxSecureMsgVendorGuid.Items.Count - 1);
                // Setting Text on the drop-down list selects the matching item, which also raises
                // SelectedIndexChanged.
                this.cbxSecureMsgVendorGuid.Text = cbxSecureMsgVendorGuid.Items[pluginIdx].ToString();
                if (cbxSecureMsgVendorGuid.SelectedIndex >= 0 &&
                    cbxSecureMsgVendorGuid.SelectedIndex < Plugins?.Values.Count)
                {
                    var plugin = Plugins.Values.ElementAt(cbxSecureMsgVendorGuid.SelectedIndex);
                    SetPluginInfo(plugin);

                    if (Guid.TryParse(cbxSecureMsgVendorGuid.Text, out var guid))
                    {
                        PopulateHandlerInfo(guid);
                    }
                }
            }
            catch (Exception e)
            {
                Log.New("Failed to load previously selected plugin: " + e.Message);
                if (cbxSecureMsgVendorGuid.Items.Count > 0)
                    cbxSecureMsgVendorGuid.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The order matters: the list and ExtCommonGuids are cleared first, then status-list GUIDs
        /// with plugin names are added, then hand-added GUIDs with no name, and the plugin
        /// selection is restored last.
        /// </summary>
        private void UpdateExtended()
        {
            lvVendorGuids.Items.Clear();
            ExtCommonGuids.Clear();

            PopulateVendorGuidsFromStatusList();

            foreach (Guid guid in LocalCommonGuidList)
            {
                var i = lvVendorGuids.Items.Add(guid.ToString());
                i.Tag = guid;
            }

            LoadPreviouslySelectedPlugin();
        }

        private void btnLoadPlugin_Click(object sender, EventArgs e)
        {
            if (Plugins.Count == 0) return;
            // Indexes Plugins by combo position, which relies on the combo having been filled from
            // Plugins.Keys in the same sorted order.
            var plugin = Plugins.Values[cbxSecureMsgVendorGuid.SelectedIndex];

            var vendorGuid = new Guid((string)cbxSecureMsgVendorGuid.SelectedItem);

            //
            // Get the current ExtMsgStatus (if any) for the currently selected
            // VendorGUID
            //
            var extMsgStatusPayload = new byte[0];
            // A vendor with no status entry hands the plugin an empty array.
            if (this.ExtMsgStatusList != null && this.ExtMsgStatusList.Keys.Contains(vendorGuid))
            {
                extMsgStatusPayload = this.ExtMsgStatusList[vendorGuid].ExtMsgStatusPayload;
            }

            byte[] resp;
            // Each pass hands the status to the plugin, shows it and reads its payload. A null
            // payload leaves Payload unchanged, and a single-byte payload shows the plugin again.
            do
            {
                plugin.GetType().GetMethod("SetExtStatus")?.Invoke(plugin, new object[] { extMsgStatusPayload });
                plugin.GetType().GetMethod("Show")?.Invoke(plugin, null);
                resp = (byte[])plugin.GetType().GetMethod("GetPayload")?.Invoke(plugin, null);
                if (resp == null) return;
                // loop until we get a valid payload
            } while (resp.Length == 1);

            // Construct the payload with GUID and response
            Payload = vendorGuid.ToByteArray().Concat(resp).ToArray();
        }

        private void cbxExtCommonCmd_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExtCommonCmd = cbxExtCommonCmd.Text;
        }

        private void cbxSecureMsgVendorGuid_SelectedIndexChanged(object sender, EventArgs e)
        {
            var plugin = Plugins.Values[cbxSecureMsgVendorGuid.SelectedIndex];
            var nameField = plugin.GetType().GetField("Name");
            this.lblPluginName.Text = (string)nameField.GetValue(plugin);

            var vendorGuid = Guid.Parse(this.cbxSecureMsgVendorGuid.Text);
            PopulateHandlerInfo(vendorGuid);
            // Saves the index that LoadPreviouslySelectedPlugin restores on the next Enter.
            RegKey.SaveAppSetting("CurrentPlugin", this.cbxSecureMsgVendorGuid.SelectedIndex);
        }

        /// <summary>
        /// Only a string that parses as a GUID is added, both to the list and to
        /// LocalCommonGuidList, so it comes back after the next rebuild.
        /// </summary>
        private void btnExtendedAdd_Click(object sender, EventArgs e)
        {
            using (var dlg = new dlgInput())
            {
                dlg.Text = "Add Vendor GUID";
                dlg.lblName.Text = "Vendor GUID";
                dlg.txtValue.Text = "11111111-2222-3333-4444-5566778899aa";
                dlg.ShowDialog();
                if (dlg.DialogResult != DialogResult.OK)
                    return;

                Guid extGuidVal;

                try
                {
                    extGuidVal = new Guid(dlg.txtValue.Text);
                }
                catch
                {

                    Msg.Error("The input string does not look like a valid GUID:\n00000000-0000-0000-0000-000000000000",
                        "Extended Message", MessageBoxButtons.OK);
                    return;
                }

                var n = lvVendorGuids.Items.Add(extGuidVal.ToString());
                LocalCommonGuidList.Add(extGuidVal);
                n.Tag = extGuidVal;
            }
        }


        /// <summary>
        /// After confirmation, removes the checked rows and their GUIDs from LocalCommonGuidList. A
        /// row that came from the status list is not in that list, so it is shown again on the next
        /// Enter.
        /// </summary>
        private void btnExtendedDelete_Click(object sender, EventArgs e)
        {
            if (lvVendorGuids.CheckedItems.Count == 0)
            {
                Msg.Info("No items were selected.\nSelect some items for deletion and try again.", "Extended Message",
                    MessageBoxButtons.OK);
                return;
            }

            if (Msg.Warning("Are you sure you want to delete the selected items?", "Warning",
                    MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            foreach (ListViewItem o in lvVendorGuids.CheckedItems)
            {
                lvVendorGuids.Items.Remove(o);
                Guid extGuidVal = (Guid)o.Tag;
                LocalCommonGuidList.Remove(extGuidVal);
            }
        }

        private void SecMsgExtended_Enter(object sender, EventArgs e)
        {
            // Saves the parent form so Leave can check its DialogResult.
            this.parentForm = this.ParentForm;
            UpdateExtended();
        }

        private void SecMsgExtended_Leave(object sender, EventArgs e)
        {
            // A cancelled parent keeps the earlier ExtCommonCmd and ExtCommonGuids.
            if (this.parentForm.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            ExtCommonCmd = cbxExtCommonCmd.Text;

            // Collects checked rows by parsing their text; each pass adds to ExtCommonGuids, which
            // only Enter clears.
            foreach (ListViewItem o in lvVendorGuids.Items)
            {
                if (o.Checked)
                    ExtCommonGuids.Add(new Guid(o.Text));
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the event handlers. The list's check boxes supply the
        /// selection used by Delete and Leave, and its initial zero-GUID row is removed by the
        /// first UpdateExtended.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SecMsgExtended));
            ListViewItem listViewItem1 = new ListViewItem("00000000-0000-0000-0000-000000000000");
            this.groupBox1 = new GroupBox();
            this.label16 = new Label();
            this.txtExtMsgStatusSize = new TextBox();
            this.label5 = new Label();
            this.txtHandlerStatusSize = new TextBox();
            this.txtExtStatus = new TextBox();
            this.label10 = new Label();
            this.label4 = new Label();
            this.txtHandlerStatusFlags = new TextBox();
            this.label3 = new Label();
            this.txtHandlerReturnStatus = new TextBox();
            this.btnExtendedDelete = new Button();
            this.btnExtendedAdd = new Button();
            this.lvVendorGuids = new ListView();
            this.colVendorGuids = new ColumnHeader();
            this.colName = new ColumnHeader();
            this.cbxExtCommonCmd = new ComboBox();
            this.label2 = new Label();
            this.cbxSecureMsgVendorGuid = new ComboBox();
            this.lblPluginName = new Label();
            this.btnLoadPlugin = new Button();
            this.lblVendorGuidMsg = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.txtExtMsgStatusSize);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtHandlerStatusSize);
            this.groupBox1.Controls.Add(this.txtExtStatus);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtHandlerStatusFlags);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtHandlerReturnStatus);
            this.groupBox1.Location = new Point(3, 31);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(744, 150);
            this.groupBox1.TabIndex = 82;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "OEM Handler Info";
            //
            // label16
            //
            this.label16.AutoSize = true;
            this.label16.Location = new Point(5, 105);
            this.label16.Margin = new Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(100, 15);
            this.label16.TabIndex = 57;
            this.label16.Text = "ExtMsgStatus Size";
            this.label16.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtExtMsgStatusSize
            //
            this.txtExtMsgStatusSize.Location = new Point(106, 102);
            this.txtExtMsgStatusSize.Margin = new Padding(2);
            this.txtExtMsgStatusSize.Multiline = true;
            this.txtExtMsgStatusSize.Name = "txtExtMsgStatusSize";
            this.txtExtMsgStatusSize.ReadOnly = true;
            this.txtExtMsgStatusSize.Size = new Size(113, 23);
            this.txtExtMsgStatusSize.TabIndex = 90;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new Point(5, 78);
            this.label5.Margin = new Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(27, 15);
            this.label5.TabIndex = 55;
            this.label5.Text = "Size";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtHandlerStatusSize
            //
            this.txtHandlerStatusSize.Location = new Point(106, 75);
            this.txtHandlerStatusSize.Margin = new Padding(2);
            this.txtHandlerStatusSize.Multiline = true;
            this.txtHandlerStatusSize.Name = "txtHandlerStatusSize";
            this.txtHandlerStatusSize.ReadOnly = true;
            this.txtHandlerStatusSize.Size = new Size(113, 23);
            this.txtHandlerStatusSize.TabIndex = 88;
            //
            // txtExtStatus
            //
            this.txtExtStatus.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.txtExtStatus.Location = new Point(304, 21);
            this.txtExtStatus.Multiline = true;
            this.txtExtStatus.Name = "txtExtStatus";
            this.txtExtStatus.ReadOnly = true;
            this.txtExtStatus.ScrollBars = ScrollBars.Both;
            this.txtExtStatus.Size = new Size(434, 123);
            this.txtExtStatus.TabIndex = 95;
            this.txtExtStatus.Text = resources.GetString("txtExtStatus.Text");
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Location = new Point(239, 21);
            this.label10.Name = "label10";
            this.label10.Size = new Size(58, 30);
            this.label10.TabIndex = 53;
            this.label10.Text = "Extended \r\nStatus";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new Point(5, 51);
            this.label4.Margin = new Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(34, 15);
            this.label4.TabIndex = 51;
            this.label4.Text = "Flags";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtHandlerStatusFlags
            //
            this.txtHandlerStatusFlags.Location = new Point(106, 48);
            this.txtHandlerStatusFlags.Margin = new Padding(2);
            this.txtHandlerStatusFlags.Multiline = true;
            this.txtHandlerStatusFlags.Name = "txtHandlerStatusFlags";
            this.txtHandlerStatusFlags.ReadOnly = true;
            this.txtHandlerStatusFlags.Size = new Size(113, 23);
            this.txtHandlerStatusFlags.TabIndex = 86;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new Point(5, 24);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(77, 15);
            this.label3.TabIndex = 49;
            this.label3.Text = "Return Status";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtHandlerReturnStatus
            //
            this.txtHandlerReturnStatus.Location = new Point(106, 21);
            this.txtHandlerReturnStatus.Margin = new Padding(2);
            this.txtHandlerReturnStatus.Multiline = true;
            this.txtHandlerReturnStatus.Name = "txtHandlerReturnStatus";
            this.txtHandlerReturnStatus.ReadOnly = true;
            this.txtHandlerReturnStatus.Size = new Size(113, 23);
            this.txtHandlerReturnStatus.TabIndex = 84;
            //
            // btnExtendedDelete
            //
            this.btnExtendedDelete.Location = new Point(389, 316);
            this.btnExtendedDelete.Name = "btnExtendedDelete";
            this.btnExtendedDelete.Size = new Size(76, 24);
            this.btnExtendedDelete.TabIndex = 115;
            this.btnExtendedDelete.Text = "Delete";
            this.btnExtendedDelete.UseVisualStyleBackColor = true;
            this.btnExtendedDelete.Click += new EventHandler(this.btnExtendedDelete_Click);
            //
            // btnExtendedAdd
            //
            this.btnExtendedAdd.Location = new Point(307, 316);
            this.btnExtendedAdd.Name = "btnExtendedAdd";
            this.btnExtendedAdd.Size = new Size(76, 24);
            this.btnExtendedAdd.TabIndex = 110;
            this.btnExtendedAdd.Text = "Add";
            this.btnExtendedAdd.UseVisualStyleBackColor = true;
            this.btnExtendedAdd.Click += new EventHandler(this.btnExtendedAdd_Click);
            //
            // lvVendorGuids
            //
            this.lvVendorGuids.CheckBoxes = true;
            this.lvVendorGuids.Columns.AddRange(new ColumnHeader[] {
            this.colVendorGuids,
            this.colName});
            this.lvVendorGuids.HideSelection = false;
            listViewItem1.StateImageIndex = 0;
            this.lvVendorGuids.Items.AddRange(new ListViewItem[] {
            listViewItem1});
            this.lvVendorGuids.Location = new Point(307, 187);
            this.lvVendorGuids.Name = "lvVendorGuids";
            this.lvVendorGuids.Size = new Size(440, 123);
            this.lvVendorGuids.TabIndex = 105;
            this.lvVendorGuids.UseCompatibleStateImageBehavior = false;
            this.lvVendorGuids.View = View.Details;
            //
            // colVendorGuids
            //
            this.colVendorGuids.Text = "Vendor GUID";
            this.colVendorGuids.Width = 256;
            //
            // colName
            //
            this.colName.Text = "Name";
            this.colName.Width = 179;
            //
            // cbxExtCommonCmd
            //
            this.cbxExtCommonCmd.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxExtCommonCmd.IntegralHeight = false;
            this.cbxExtCommonCmd.ItemHeight = 15;
            this.cbxExtCommonCmd.Items.AddRange(new object[] {
            "ACK_STATUS",
            "GET_STATUS"});
            this.cbxExtCommonCmd.Location = new Point(137, 187);
            this.cbxExtCommonCmd.Margin = new Padding(2);
            this.cbxExtCommonCmd.Name = "cbxExtCommonCmd";
            this.cbxExtCommonCmd.Size = new Size(163, 23);
            this.cbxExtCommonCmd.TabIndex = 101;
            this.cbxExtCommonCmd.SelectedIndexChanged += new EventHandler(this.cbxExtCommonCmd_SelectedIndexChanged);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new Point(5, 190);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(118, 15);
            this.label2.TabIndex = 77;
            this.label2.Text = "Common Command";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            //
            // cbxSecureMsgVendorGuid
            //
            this.cbxSecureMsgVendorGuid.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSecureMsgVendorGuid.IntegralHeight = false;
            this.cbxSecureMsgVendorGuid.ItemHeight = 15;
            this.cbxSecureMsgVendorGuid.Location = new Point(109, 3);
            this.cbxSecureMsgVendorGuid.Margin = new Padding(2);
            this.cbxSecureMsgVendorGuid.Name = "cbxSecureMsgVendorGuid";
            this.cbxSecureMsgVendorGuid.Size = new Size(280, 23);
            this.cbxSecureMsgVendorGuid.TabIndex = 76;
            this.cbxSecureMsgVendorGuid.SelectedIndexChanged += new EventHandler(this.cbxSecureMsgVendorGuid_SelectedIndexChanged);
            //
            // lblPluginName
            //
            this.lblPluginName.Location = new Point(510, 2);
            this.lblPluginName.Margin = new Padding(2, 0, 2, 0);
            this.lblPluginName.Name = "lblPluginName";
            this.lblPluginName.Size = new Size(237, 23);
            this.lblPluginName.TabIndex = 79;
            this.lblPluginName.Text = "Plugin Name";
            this.lblPluginName.TextAlign = ContentAlignment.MiddleLeft;
            //
            // btnLoadPlugin
            //
            this.btnLoadPlugin.Location = new Point(393, 3);
            this.btnLoadPlugin.Margin = new Padding(2);
            this.btnLoadPlugin.Name = "btnLoadPlugin";
            this.btnLoadPlugin.Size = new Size(113, 23);
            this.btnLoadPlugin.TabIndex = 78;
            this.btnLoadPlugin.Text = "Load Plugin";
            this.btnLoadPlugin.UseVisualStyleBackColor = true;
            this.btnLoadPlugin.Click += new EventHandler(this.btnLoadPlugin_Click);
            //
            // lblVendorGuidMsg
            //
            this.lblVendorGuidMsg.AutoSize = true;
            this.lblVendorGuidMsg.Location = new Point(5, 7);
            this.lblVendorGuidMsg.Margin = new Padding(2, 0, 2, 0);
            this.lblVendorGuidMsg.Name = "lblVendorGuidMsg";
            this.lblVendorGuidMsg.Size = new Size(74, 15);
            this.lblVendorGuidMsg.TabIndex = 73;
            this.lblVendorGuidMsg.Text = "Vendor GUID";
            this.lblVendorGuidMsg.TextAlign = ContentAlignment.MiddleLeft;
            //
            // SecMsgExtended
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnExtendedDelete);
            this.Controls.Add(this.btnExtendedAdd);
            this.Controls.Add(this.lvVendorGuids);
            this.Controls.Add(this.cbxExtCommonCmd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxSecureMsgVendorGuid);
            this.Controls.Add(this.lblPluginName);
            this.Controls.Add(this.btnLoadPlugin);
            this.Controls.Add(this.lblVendorGuidMsg);
            this.Font = new Font("Segoe UI", 9F);
            this.Name = "SecMsgExtended";
            this.Size = new Size(750, 380);
            this.Tag = "";
            this.Enter += new EventHandler(this.SecMsgExtended_Enter);
            this.Leave += new EventHandler(this.SecMsgExtended_Leave);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
