/*
 * Edits a manifest of features and their data sources in a tree-plus-details WinForms control, and
 * turns that manifest into JSON or a packed little-endian binary form. FeatureManifest owns a list
 * of Feature objects, and each Feature owns a list of DataSource objects. Each level's Serialize
 * writes its own header and then appends its children's blobs, so the binary form nests the same
 * way the objects do. The control keeps one shared _manifest, and each tree node's Tag points at
 * the model object it shows, so a detail editor changes that object in place. Edits refresh the
 * manifest ID. The manifest is read from an app setting when the control gains focus and written
 * back when it loses focus.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using ServerEmulator2;

namespace IxmeLix
{
    public class SecureLocalCommunication : UserControl
    {
        public class FeatureManifest
        {
            public string Version { get; } = "1.0";
            /// <summary>
            /// Starts as the current UTC time passed through DateTimeToUnixTimestamp and cast to
            /// uint; the control resets it the same way after every edit.
            /// </summary>
            public uint ManifestId { get; set; } = (uint)QuasaliaUtil.Misc.DateTimeToUnixTimestamp(DateTime.UtcNow);
            public List<Feature> Features { get; set; } = new List<Feature>();

            /// <summary>
            /// A private field, so JsonConvert leaves it out of the saved JSON; it only names the
            /// app setting.
            /// </summary>
            private readonly string _RegistryName = "SlcFeatureManifest";

            /// <summary>
            /// Copies only Features and ManifestId from the parsed copy. Newtonsoft returns null
            /// for JSON text such as "null", and then this returns false and leaves the manifest
            /// unchanged. Malformed text throws a JsonException to the caller.
            /// </summary>
            public bool ImportFromJson(string json)
            {
                var manifest = JsonConvert.DeserializeObject<FeatureManifest>(json);
                if (manifest != null)
                {
                    Features = manifest.Features;
                    ManifestId = manifest.ManifestId;
                    return true;
                }
                return false;
            }

            public bool LoadFromRegistry()
            {
                var json = Microsoft.Win32.RegKey.LoadAppSetting(_RegistryName, string.Empty) as string;
                // Short-circuits, so a missing or empty setting returns false without parsing and
                // keeps the current contents.
                return !string.IsNullOrEmpty(json) && this.ImportFromJson(json);
            }

            public void SaveToRegistry()
            {
                var json = JsonConvert.SerializeObject(this, Formatting.None);
                Microsoft.Win32.RegKey.SaveAppSetting(_RegistryName, json);
            }

            /// <summary>
            /// The layout is ushort 0x100, ushort byte count of all feature records, uint
            /// ManifestId, then the records. The header takes 8 bytes, so an empty Features list
            /// yields exactly 8 bytes with a count of 0.
            /// </summary>
            public byte[] Serialize()
            {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);

                var featureData = Array.Empty<byte>();
                foreach (var feature in Features)
                {
                    var f = feature.Serialize();
                    featureData = QuasaliaUtil.Misc.ConcatArrays(featureData, f);
                }

                writer.Write((ushort)0x100);
                // The cast keeps only the low 16 bits of the concatenated length.
                writer.Write((ushort)featureData.Length);
                writer.Write(ManifestId);
                writer.Write(featureData);

                return stream.ToArray();
            }
        }

        public class Feature
        {
            public Guid FeatureId { get; set; }
            public string Name { get; set; } = string.Empty;
            public uint Flags { get; set; }
            public string EncryptionKey { get; set; } = string.Empty;
            public List<DataSource> DataSources { get; set; } = new List<DataSource>();

            /// <summary>
            /// Aes accepts key sizes of 128, 192 or 256 bits and throws for others. The default of
            /// 256 gives 32 random bytes, which become a 44-character Base64 string.
            /// </summary>
            public static string GenerateKey(int keySize = 256)
            {
                using var aes = Aes.Create();
                aes.KeySize = keySize;
                aes.GenerateKey();
                return Convert.ToBase64String(aes.Key);
            }
            public void RegenerateKey(int keySize = 256)
            {
                EncryptionKey = GenerateKey(keySize);
            }

            /// <summary>
            /// The record is a 16-byte GUID, 4-byte Flags, ushort key length, ushort data-source
            /// byte count, the raw key, then the data-source records. That header is 24 bytes, so a
            /// 32-byte key and no data sources give 56 bytes.
            /// </summary>
            public byte[] Serialize()
            {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);

                writer.Write(FeatureId.ToByteArray());
                writer.Write(Flags);

                // EncryptionKey must be valid Base64 or FormatException is thrown. An empty string
                // decodes to zero bytes and is written with length 0.
                var key = Convert.FromBase64String(EncryptionKey);
                var dataSources = Array.Empty<byte>();

                foreach (var ds in DataSources)
                {
                    dataSources = QuasaliaUtil.Misc.ConcatArrays(dataSources, ds.Serialize());
                }

                writer.Write((ushort)key.Length);
                writer.Write((ushort)dataSources.Length);
                writer.Write(key);
                writer.Write(dataSources);

                return stream.ToArray();
            }
        }

        public class DataSource
        {
            public Guid Id { get; set; }
            public byte Type { get; set; }
            public byte Flags { get; set; }
            public uint MinSize { get; set; }
            public uint MaxSize { get; set; }
            public string Name { get; set; } = string.Empty;
            public string[] Location { get; set; } = Array.Empty<string>();

            /// <summary>
            /// The record is a 16-byte Id, ushort total length, Type, Flags, MinSize, MaxSize, then
            /// the location bytes. Those fixed fields sum to 16+2+1+1+4+4 = 28 bytes, which is why
            /// 28 is added to the location length.
            /// </summary>
            public byte[] Serialize()
            {
                static byte[] SerializeLocation(DataSource ds)
                {
                    using var stream = new MemoryStream();
                    using var writer = new BinaryWriter(stream);

                    // Type 2 stores a 16-byte GUID followed by a UTF-16 name. Every other Type
                    // value takes the single-string branch below.
                    if (ds.Type == 2)
                    {
                        if (ds.Location.Count() != 2)
                            throw new InvalidOperationException("Type 2 DataSource must have exactly 2 strings (GUID and Name).");

                        // Guid.Parse throws FormatException when the first string is not a GUID.
                        writer.Write(Guid.Parse(ds.Location[0]).ToByteArray());
                        writer.Write(Encoding.Unicode.GetBytes(ds.Location[1]));
                        // Two zero bytes end the UTF-16 string, since the string itself carries no
                        // length prefix.
                        writer.Write((ushort)0);
                    }
                    else
                    {
                        if (ds.Location.Count() != 1)
                            throw new InvalidOperationException("Type 1 DataSource must have exactly 1 string.");

                        writer.Write(Encoding.Unicode.GetBytes(ds.Location[0]));
                        writer.Write((ushort)0);
                    }

                    return stream.ToArray();
                }

                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);

                var location = SerializeLocation(this);

                writer.Write(Id.ToByteArray());
                // Example: a location of "C:\a" is 4 UTF-16 chars, which is 8 bytes plus a 2-byte
                // terminator, or 10 bytes. The length written is then 38.
                writer.Write((ushort)(location.Length + 28));
                writer.Write(Type);
                writer.Write(Flags);
                writer.Write(MinSize);
                writer.Write(MaxSize);
                writer.Write(location);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Raised by the Close button and by Escape so the host can dismiss this control.
        /// </summary>
        public event EventHandler? OnClose;

        /// <summary>
        /// Shared by every handler. The New button replaces it; other edits change it in place
        /// through the objects stored in node Tags.
        /// </summary>
        private FeatureManifest _manifest;

        private System.ComponentModel.IContainer? components = null;
        private TreeView treeManifest = null!;
        private Panel panelDetails = null!;
        private Button btnAddFeature = null!;
        private Button btnExportJson = null!;
        private Button btnLoadJson = null!;
        private Button btnRemove = null!;
        private SplitContainer splitContainer1 = null!;
        private ToolTip toolTip1 = null!;
        private Button btnCloseSlc = null!;
        private Button btnImportJson = null!;
        private Button btnNew = null!;

        public SecureLocalCommunication()
        {
            // Must run first, because the control fields are null until the designer code creates
            // them.
            this.InitializeComponent();

            this._manifest = new FeatureManifest();
            this.Dock = DockStyle.Fill;
            this.treeManifest.ShowNodeToolTips = true;
        }

        private void SecureLocalCommunication_Load(object sender, EventArgs e)
        {
            this.RefreshTree();
        }

        /// <summary>
        /// Rebuilds every node from _manifest. The root is always node 0, and its first child is
        /// always the ID node, which is the position UpdateManifestId writes to.
        /// </summary>
        private void RefreshTree()
        {
            this.treeManifest.Nodes.Clear();

            // Root node: Manifest
            var manifestNode = new TreeNode($"Manifest (v{_manifest.Version})")
            {
                Tag = _manifest
            };
            // Child: Manifest ID
            var manifestIdNode = new TreeNode($"Manifest ID: {_manifest.ManifestId:x8}")
            {
                Tag = _manifest.ManifestId
            };
            manifestNode.Nodes.Add(manifestIdNode);

            // Children: Features
            foreach (var feature in _manifest.Features)
            {
                var featureNode = new TreeNode(feature.Name ?? "")
                {
                    Tag = feature,
                    ToolTipText = feature.FeatureId.ToString()
                };

                // Grandchildren: DataSources
                foreach (var ds in feature.DataSources)
                {
                    var dsNode = new TreeNode(ds.Name) { Tag = ds };
                    featureNode.Nodes.Add(dsNode);
                }

                manifestNode.Nodes.Add(featureNode);
            }

            this.treeManifest.Nodes.Add(manifestNode);
            this.treeManifest.ExpandAll();

            this.treeManifest.Select();
        }

        /// <summary>
        /// Assumes RefreshTree has already built the root and ID nodes; with an empty tree the
        /// index lookup throws.
        /// </summary>
        private void UpdateManifestId()
        {
            _manifest.ManifestId = (uint)QuasaliaUtil.Misc.DateTimeToUnixTimestamp(DateTime.UtcNow);
            this.treeManifest.Nodes[0].Nodes[0].Text = $"Manifest ID: {_manifest.ManifestId:x8}";
        }

        /// <summary>
        /// Builds a fresh editor for each selection. The root and ID nodes carry neither a Feature
        /// nor a DataSource, so selecting them leaves the panel empty.
        /// </summary>
        private void TreeManifest_AfterSelect(object? sender, TreeViewEventArgs e)
        {
            this.panelDetails.Controls.Clear();

            if (e.Node?.Tag is Feature feature)
            {
                var detailsView = new FeatureDetails();
                // The lambda captures this node and its Feature, so editor changes rename the
                // matching node without rebuilding the tree.
                detailsView.DataChanged += (s, args) =>
                {
                    // Update tree node UI
                    e.Node.Text = feature.Name ?? "";
                    e.Node.ToolTipText = feature.FeatureId.ToString();
                    this.UpdateManifestId();
                };
                // Selecting the new node raises AfterSelect again, which swaps the panel over to a
                // DataSource editor for it. EndUpdate sits in finally so redrawing resumes even if
                // a step throws.
                detailsView.DataSourceAdded += (s, newDs) =>
                {
                    this.treeManifest.BeginUpdate();
                    try
                    {
                        var dsNode = new TreeNode(newDs.Name) { Tag = newDs };
                        e.Node.Nodes.Add(dsNode);
                        dsNode.EnsureVisible();
                        this.treeManifest.SelectedNode = dsNode;
                        this.UpdateManifestId();
                    }
                    finally
                    {
                        this.treeManifest.EndUpdate();
                    }
                };
                detailsView.LoadFeature(feature);

                detailsView.Dock = DockStyle.Fill;
                this.panelDetails.Controls.Add(detailsView);
            }
            else if (e.Node?.Tag is DataSource dataSource)
            {
                var detailsView = new DataSourceDetails();
                detailsView.DataChanged += (s, args) =>
                {
                    // Update tree node UI
                    e.Node.Text = dataSource.Name;
                    this.UpdateManifestId();
                };
                detailsView.LoadDataSource(dataSource);

                detailsView.Dock = DockStyle.Fill;
                this.panelDetails.Controls.Add(detailsView);
            }

            this.treeManifest.SelectedNode = e.Node;
        }

        private void btnAddFeature_Click(object? sender, EventArgs e)
        {
            // The GUID is created before the dialog so the suggested name and FeatureId share the
            // same value.
            Guid guid = Guid.NewGuid();

            var inputDialog = new dlgInput
            {
                lblName = { Text = "Feature name" },
                txtValue = { Text = $"Feature {guid}" }
            };
            inputDialog.txtValue.SelectAll();

            // Only Cancel aborts; any other dialog result continues.
            if (inputDialog.ShowDialog() == DialogResult.Cancel) return;
            var featureName = inputDialog.txtValue.Text;

            // An empty string is rejected, but whitespace-only names pass.
            if (string.IsNullOrEmpty(featureName))
            {
                QuasaliaUtil.Msg.Error("Feature name cannot be empty.", "Error", MessageBoxButtons.OK);
                return;
            }

            var feature = new Feature
            {
                Name = featureName,
                FeatureId = guid,
                EncryptionKey = Feature.GenerateKey()
            };

            _manifest.Features.Add(feature);
            this.UpdateManifestId();

            // Appends a single node instead of calling RefreshTree, then selects it so AfterSelect
            // opens its editor.
            var root = this.treeManifest.Nodes[0];
            var node = new TreeNode(feature.Name ?? "") { Tag = feature, ToolTipText = feature.FeatureId.ToString() };
            root.Nodes.Add(node);
            node.EnsureVisible();
            this.treeManifest.SelectedNode = node;
        }

        private void btnRemove_Click(object? sender, EventArgs e)
        {
            if (treeManifest.SelectedNode == null) return;

            // List.Remove deletes the first entry equal to the object; Feature and DataSource do
            // not override Equals, so that entry is this exact instance. A selected root or ID
            // node falls through and nothing happens.
            if (treeManifest.SelectedNode.Tag is Feature feature)
            {
                _manifest.Features.Remove(feature);
                this.UpdateManifestId();
                // The rebuild discards the old nodes, so no removed object stays reachable from a
                // Tag.
                this.RefreshTree();
            }
            else if (treeManifest.SelectedNode.Tag is DataSource dataSource)
            {
                var parentFeature = this.treeManifest.SelectedNode.Parent.Tag as Feature;
                parentFeature?.DataSources.Remove(dataSource);
                this.UpdateManifestId();
                this.RefreshTree();
            }
        }

        private void btnExportJson_Click(object? sender, EventArgs e)
        {
            using var saveDialog = new SaveFileDialog();
            saveDialog.Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
            saveDialog.DefaultExt = "json";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                this.SaveToFile(saveDialog.FileName);
            }
        }

        /// <summary>
        /// Writes the same object as SaveToRegistry, but indented. Failures are shown in a message
        /// box rather than thrown.
        /// </summary>
        private void SaveToFile(string filePath)
        {
            try
            {
                // Serialize to JSON with proper formatting
                string json = JsonConvert.SerializeObject(_manifest, Formatting.Indented);
                File.WriteAllText(filePath, json);

                QuasaliaUtil.Msg.Info("Manifest saved successfully!", "Success", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                QuasaliaUtil.Msg.Error("Error saving file: " + ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Stretches the split view from the left edge of Add Feature to the right edge of Close,
        /// stopping 10 px above the button row, and gives the right panel 444 px. With the designer
        /// sizes: width 767 - 3 = 764, height 351 - 3 - 10 = 338, splitter 764 - 444 = 320.
        /// </summary>
        private void SecureLocalCommunication_Resize(object? sender, EventArgs e)
        {
            this.splitContainer1.Width = this.btnCloseSlc.Right - this.btnAddFeature.Left;
            this.splitContainer1.Height = this.btnAddFeature.Top - this.splitContainer1.Top - 10;

            this.splitContainer1.SplitterDistance = this.splitContainer1.Width - 444;
        }

        /// <summary>
        /// Runs each time focus enters the control. A stored setting overwrites the in-memory
        /// features and ID, and the tree is rebuilt either way.
        /// </summary>
        private void SecureLocalCommunication_Enter(object? sender, EventArgs e)
        {
            try
            {
                this._manifest.LoadFromRegistry();
            }
            catch (Exception ex)
            {
                QuasaliaUtil.Msg.Error("SLC: error loading manifest from registry: " + ex.Message, "Error", MessageBoxButtons.OK);
            }
            this.RefreshTree();
        }

        /// <summary>
        /// Pairs with Enter: edits are persisted here so the next Enter reloads them instead of
        /// older data.
        /// </summary>
        private void SecureLocalCommunication_Leave(object? sender, EventArgs e)
        {
            try
            {
                this._manifest.SaveToRegistry();
            }
            catch (Exception ex)
            {
                QuasaliaUtil.Msg.Error("SLC: error saving manifest to registry: " + ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void btnCloseSlc_Click(object? sender, EventArgs e)
        {
            OnClose?.Invoke(sender, e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Escape is routed through the Close handler with null arguments. Returning true
                // marks the key as handled so it is not passed on.
                btnCloseSlc_Click(null, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnNew_Click(object? sender, EventArgs e)
        {
            if (QuasaliaUtil.Msg.Warning("Are you sure you want to delete current manifest?", "Warning", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // A fresh manifest gets a new ManifestId and no features. The stored setting is only
            // overwritten on the next Leave.
            _manifest = new FeatureManifest();
            this.RefreshTree();
        }

        private void btnImportJson_Click(object? sender, EventArgs e)
        {
            using var openDialog = new OpenFileDialog();
            openDialog.Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*";

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var json = File.ReadAllText(openDialog.FileName);
                    // The boolean result is not checked, so a null parse leaves the current
                    // manifest and the success message still appears.
                    _manifest.ImportFromJson(json);

                    this.RefreshTree();
                    QuasaliaUtil.Msg.Info("SLC: manifest loaded successfully!", "Success", MessageBoxButtons.OK);
                }
                catch (FileNotFoundException ex)
                {
                    QuasaliaUtil.Msg.Error("SLC: file not found: " + ex.Message, "Error", MessageBoxButtons.OK);
                    return;
                }
                catch (JsonException ex)
                {
                    QuasaliaUtil.Msg.Error("SLC: error parsing JSON: " + ex.Message, "Error", MessageBoxButtons.OK);
                    return;
                }
                catch (Exception ex)
                {
                    QuasaliaUtil.Msg.Error("SLC: error loading file: " + ex.Message, "Error", MessageBoxButtons.OK);
                    return;
                }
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

        #region Component Designer generated code

        /// <summary>
        /// Puts the tree on the left of the split container and the details panel on the right,
        /// anchors the buttons to the bottom edge, and wires the Load, Enter, Leave and Resize
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeManifest = new System.Windows.Forms.TreeView();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.btnAddFeature = new System.Windows.Forms.Button();
            this.btnExportJson = new System.Windows.Forms.Button();
            this.btnLoadJson = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCloseSlc = new System.Windows.Forms.Button();
            this.btnImportJson = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeManifest
            // 
            this.treeManifest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeManifest.HideSelection = false;
            this.treeManifest.Location = new System.Drawing.Point(0, 0);
            this.treeManifest.Name = "treeManifest";
            this.treeManifest.Size = new System.Drawing.Size(265, 342);
            this.treeManifest.TabIndex = 1;
            this.treeManifest.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeManifest_AfterSelect);
            // 
            // panelDetails
            // 
            this.panelDetails.AutoScroll = true;
            this.panelDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDetails.Location = new System.Drawing.Point(0, 0);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(495, 342);
            this.panelDetails.TabIndex = 2;
            // 
            // btnAddFeature
            // 
            this.btnAddFeature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddFeature.Location = new System.Drawing.Point(3, 351);
            this.btnAddFeature.Name = "btnAddFeature";
            this.btnAddFeature.Size = new System.Drawing.Size(100, 26);
            this.btnAddFeature.TabIndex = 4;
            this.btnAddFeature.Text = "Add Feature";
            this.btnAddFeature.Click += new System.EventHandler(this.btnAddFeature_Click);
            // 
            // btnExportJson
            // 
            this.btnExportJson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportJson.Location = new System.Drawing.Point(587, 351);
            this.btnExportJson.Name = "btnExportJson";
            this.btnExportJson.Size = new System.Drawing.Size(100, 26);
            this.btnExportJson.TabIndex = 8;
            this.btnExportJson.Text = "Export JSON";
            this.btnExportJson.Click += new System.EventHandler(this.btnExportJson_Click);
            // 
            // btnLoadJson
            // 
            this.btnLoadJson.Location = new System.Drawing.Point(0, 0);
            this.btnLoadJson.Name = "btnLoadJson";
            this.btnLoadJson.Size = new System.Drawing.Size(75, 23);
            this.btnLoadJson.TabIndex = 0;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Location = new System.Drawing.Point(109, 351);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 26);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "Remove Selected";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeManifest);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelDetails);
            this.splitContainer1.Size = new System.Drawing.Size(764, 342);
            this.splitContainer1.SplitterDistance = 265;
            this.splitContainer1.TabIndex = 600;
            // 
            // btnCloseSlc
            // 
            this.btnCloseSlc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseSlc.Location = new System.Drawing.Point(692, 352);
            this.btnCloseSlc.Margin = new System.Windows.Forms.Padding(2);
            this.btnCloseSlc.Name = "btnCloseSlc";
            this.btnCloseSlc.Size = new System.Drawing.Size(75, 24);
            this.btnCloseSlc.TabIndex = 3;
            this.btnCloseSlc.Text = "Close";
            this.btnCloseSlc.UseVisualStyleBackColor = true;
            this.btnCloseSlc.Click += new System.EventHandler(this.btnCloseSlc_Click);
            // 
            // btnImportJson
            // 
            this.btnImportJson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportJson.Location = new System.Drawing.Point(481, 351);
            this.btnImportJson.Name = "btnImportJson";
            this.btnImportJson.Size = new System.Drawing.Size(100, 26);
            this.btnImportJson.TabIndex = 7;
            this.btnImportJson.Text = "Import JSON";
            this.btnImportJson.Click += new System.EventHandler(this.btnImportJson_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Location = new System.Drawing.Point(214, 351);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(54, 26);
            this.btnNew.TabIndex = 6;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // SecureLocalCommunication
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnImportJson);
            this.Controls.Add(this.btnCloseSlc);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btnAddFeature);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnExportJson);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SecureLocalCommunication";
            this.Size = new System.Drawing.Size(770, 380);
            this.Load += new System.EventHandler(this.SecureLocalCommunication_Load);
            this.Enter += new System.EventHandler(this.SecureLocalCommunication_Enter);
            this.Leave += new System.EventHandler(this.SecureLocalCommunication_Leave);
            this.Resize += new System.EventHandler(this.SecureLocalCommunication_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
