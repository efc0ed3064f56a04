/*
 * Manages two separate lists of cryptographic keys, authorization and platform, each stored as one
 * section of an ini file through a shared static IniFile. Every list read re-parses that section
 * into DataGridObject rows. As a side effect it copies the section's chosen-id entry into the
 * static ChosenKeyID, which GetChosenKey then uses, so a list must be read right before the chosen
 * key is looked up. The generate, import, edit, delete and row-click handlers write entries named
 * key<N>, nameKey<N>, descKey<N> and typeKey<N>, plus the chosen id, then call BindKey to reload
 * the grid, the status label and the button states. Static members let other code fetch the
 * current authorization key, or one matched by id, without an instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using CydaVan;
using QuasaliaUtil;
using Microsoft.Win32;

namespace ServerEmulator2
{
    public partial class KeyManagement : UserControl
    {
        // KeyType used in .ini to save keys
        private const string SERVER_KEYS = "ServerKeys";
        /// <summary>
        /// Section name for platform keys; like the authorization section it holds the key, name,
        /// description and type entries and the chosen id.
        /// </summary>
        private const string PLATFORM_KEY = "QuasaliaKeys";
        /// <summary>
        /// Entry name for the chosen id, spelled as it is stored in the ini file;
        /// GetAllKeyFromConfig finds it by substring match on the whole name=value text, so
        /// changing the spelling stops existing files from being read.
        /// </summary>
        private const string CHOSEN_KEY_ID = "ChoosenKeyId";

        // Message types used in msgBox
        private const string INFOR = "Infor";
        private const string ERROR = "Error";
        
        // Variables used
        public static int ChosenKeyID; // The Choosen KeyId, used to fetch and show a proper key.
        /// <summary>
        /// Set by ReadAllBytesKey only after a file passes validation, so ImportKey can name the
        /// new entry after it; a cancelled or rejected read keeps the earlier name.
        /// </summary>
        private string LastImportFileName; // The last imported filename, used by ImportKey()
        /// <summary>
        /// Static and shared by every instance and by the static members; ChosenKeyID above is
        /// likewise one value for both sections, overwritten by whichever section that holds a
        /// chosen-id entry was read last.
        /// </summary>
        private static IniFile iniFile = new IniFile(); // The iniFyle which we save the the keys

        public KeyManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the ini entry name, e.g. key3, from the Id column of the first selected row; it
        /// assumes a selected row exists and throws otherwise.
        /// </summary>
        private string GetSelectedKeyName(DataGridView gridView)
        {
            return "key" + gridView.SelectedRows[0].Cells[0].Value;
        }

        /// <summary>
        /// Static so CurrentAuthKey and GetAuthKeyById can use it; each read re-parses the ini
        /// section and resets ChosenKeyID.
        /// </summary>
        public static List<DataGridObject> ListAuthKey
        {
            get
            {
                return GetAllKeyFromConfig(SERVER_KEYS);
            }
        }

        /// <summary>
        /// Instance counterpart for the platform section; each read likewise re-parses the section
        /// and resets ChosenKeyID.
        /// </summary>
        public List<DataGridObject> ListPlatformKey
        {
            get
            {
                return GetAllKeyFromConfig(PLATFORM_KEY);
            }
        }

        /// <summary>
        /// Returns the highest Id, or -1 for a null or empty list, so adding one gives the next
        /// free id: an empty list yields 0, and ids 0, 1 and 4 yield 5.
        /// </summary>
        private int GetLastKeyInList(List<DataGridObject> list)
        {
            if (list == null)
            {
                return -1;
            }
            if (list.Count == 0)
            {
                return -1;
            }
            int id = 0;
            foreach (DataGridObject element in list)
            {
                if (element.Id > id)
                {
                    id = element.Id;
                }
            }
            return id;
        }

        /// <summary>
        /// Generates a key.
        /// </summary>
        private void GenerateKey(string section)
        {
            // The list is read before anything is written; it supplies the next id and tells
            // whether this is the section's first key.
            List<DataGridObject> list;
            if (section == SERVER_KEYS)
            {
                list = ListAuthKey;
            }
            else if (section == PLATFORM_KEY)
            {
                list = ListPlatformKey;
            }
            else
            {
                return;
            }
            if (list == null)
            {
                list = new List<DataGridObject>();
            }
            // Defaults that the KeyTypeDlg values replace; cancelling that dialog leaves the
            // method with nothing written.
            string keyType = "RSA";
            int keySize = 2048;

            using (KeyTypeDlg kt = new KeyTypeDlg())
            {
                if (kt.ShowDialog() != DialogResult.OK) return;
                keyType = kt.KeyType;
                keySize = kt.KeySize;
            }

            byte[] keyData = null;
            byte[] keyDataExchange = null;
            
            if (keyType == "RSA")
            {
                // The exported CSP blob includes the private parameters.
                using (RSACryptoServiceProvider csp = new RSACryptoServiceProvider(keySize))
                {
                    keyData = csp.ExportCspBlob(true);
                }
            }
            if (keyType == "ECC")
            {
                // ECC builds two keys of the chosen size, an ECDH exchange key and an ECDSA key,
                // both exported as PKCS#8 private blobs; keyData ends up as the ECDSA blob
                // followed by the ECDH blob.
                using (var ecdh = new ECDiffieHellmanCng(keySize)) keyDataExchange = ecdh.Key.Export(CngKeyBlobFormat.Pkcs8PrivateBlob);
                if (keyDataExchange == null) return;
                using (var ecdsa = new ECDsaCng(keySize))
                {
                    keyData = ecdsa.Key.Export(CngKeyBlobFormat.Pkcs8PrivateBlob);
                    keyData = Misc.ConcatArrays(keyData, keyDataExchange);
                }
            }
            if (keyType == "ML")
            {
                // ML-DSA with parameter set 87 fills keyData, and ML-KEM with 1024 fills
                // keyDataExchange.
                using (var ml_dsa = new PqcKey("ML-DSA", "87")) { ml_dsa.GenerateKey(); keyData = ml_dsa.ExportPrivateBlob(); }
                using (var ml_kem = new PqcKey("ML-KEM", "1024")) { ml_kem.GenerateKey(); keyDataExchange = ml_kem.ExportPrivateBlob(); }
            }
            // Any type other than the three handled leaves keyData null, so nothing is saved.
            if (keyData == null) return;

            int keyId = GetLastKeyInList(list) + 1;

            string valueToSave = iniFile.CryptBinaryToString(keyData);
            if (valueToSave == null)
                valueToSave = "";

            // Line breaks in the encoded text become ~ and !, keeping the value on one ini line;
            // GetAllKeyFromConfig maps them back before decoding.
            iniFile.SetValue(section, "key" + keyId.ToString(), valueToSave.Replace("\n", "~").Replace("\r", "!"));
            // The stored type makes loading use the two-argument QuasaliaKey constructor.
            iniFile.SetValue(section, "typeKey" + keyId.ToString(), keyType);
            // The first key in a section becomes the chosen one; its id is 0 because
            // GetLastKeyInList returned -1.
            if (list.Count == 0)
            {
                iniFile.SetValue(section, CHOSEN_KEY_ID, "0");
            }
            // The new row appears only through this reload, which re-reads the section from the
            // ini file.
            BindKey(section);
        }

        /// <summary>
        /// Import a key from a file in the hard drive.
        /// </summary>
        private void ImportKey(string section)
        {
            List<DataGridObject> list;
            if (section == SERVER_KEYS)
            {
                list = ListAuthKey;
            }
            else if (section == PLATFORM_KEY)
            {
                list = ListPlatformKey;
            }
            else
            {
                return;
            }
            if (list == null)
            {
                list = new List<DataGridObject>();
            }

            // Shows the open dialog; null covers cancel, an empty file, an unreadable file and a
            // blob that QuasaliaKey rejects.
            byte[] keyData = ReadAllBytesKey();
            // A null result covers cancel, an empty or unreadable file and a rejected blob; in the
            // rejected case ReadAllBytesKey has already shown its own message.
            if (keyData == null)
            {
                Msg.Error("Could not read the key from file.", ERROR, MessageBoxButtons.OK);
                return;
            }
            // The duplicate check compares RSA-derived ids; IsKeyAlready explains what happens
            // with blobs that are not RSA.
            if (IsKeyAlready(keyData, list))
            {
                Msg.Error("Key already present in the list.", ERROR, MessageBoxButtons.OK);
                return;
            }
            int keyId = GetLastKeyInList(list) + 1;

            string valueToSave = iniFile.CryptBinaryToString(keyData);
            if (valueToSave == null)
                valueToSave = "";

            iniFile.SetValue(section, "key" + keyId, valueToSave.Replace("\n", "~").Replace("\r", "!"));
            // The name and description come from the path that ReadAllBytesKey stored during this
            // same call.
            iniFile.SetValue(section, "nameKey" + keyId, Path.GetFileNameWithoutExtension(LastImportFileName));
            iniFile.SetValue(section, "descKey" + keyId, "Imported from file " + LastImportFileName);
            // An empty type makes loading use the one-argument QuasaliaKey constructor, and the
            // type shown then comes from the key itself.
            iniFile.SetValue(section, "typeKey" + keyId, "");
            if (list.Count == 0)
            {
                iniFile.SetValue(section, CHOSEN_KEY_ID, "0");
            }
            BindKey(section);
        }

        //And the exporting of a existing key
        private void ExportKey(string section)
        {
            List<DataGridObject> list;
            DataGridView gride;
            if (section == SERVER_KEYS)
            {
                list = ListAuthKey;
                gride = dgvAuthkey;
            }
            else if (section == PLATFORM_KEY)
            {
                list = ListPlatformKey;
                gride = dgvPlatfromKey;
            }
            else
            {
                return;
            }

            try
            {
                // The grid row index is used as a list index. This works because BindKey sets the
                // grid's DataSource to a list read in the same order, and a null current row
                // throws into the catch below.
                QuasaliaKey key = new QuasaliaKey(list[gride.CurrentRow.Index].KeyData);
                if (key != null)
                {
                    if (key.KeyData != null)
                    {
                        // SaveKeyFileDialog returns false when no file name was chosen, so a
                        // cancelled save also shows this message.
                        if (!SaveKeyFileDialog(key.KeyData))
                        {
                            Msg.Error("Cannot export the key.", ERROR, MessageBoxButtons.OK);
                        }
                    }
                }
            } 
            catch (Exception)
            {
                Msg.Error("Cannot export the key.", ERROR, MessageBoxButtons.OK);
            }
        }

        //Delete a existing key
        private void DeleteSelectedKey(string section)
        {
            List<DataGridObject> list;
            DataGridView gride;
            if (section == SERVER_KEYS)
            {
                list = ListAuthKey;
                gride = dgvAuthkey;
            }
            else if (section == PLATFORM_KEY)
            {
                list = ListPlatformKey;
                gride = dgvPlatfromKey;
            }
            else
            {
                return;
            }

            // With one row left, SetValue receives a null name and value for the whole section
            // instead of the per-entry removals below.
            if (gride.RowCount == 1)
            {
                iniFile.SetValue(section, null, null);
            }
            if (gride.RowCount > 1)
            {
                // The id suffix, e.g. 2 from key2, names the four entries removed for this key.
                var keyname = GetSelectedKeyName(gride);
                if (!string.IsNullOrEmpty(keyname))
                {
                    var keyid = keyname.Substring(3);
                    iniFile.SetValue(section, "nameKey" + keyid, null);
                    iniFile.SetValue(section, "descKey" + keyid, null);
                    iniFile.SetValue(section, "typeKey" + keyid, null);
                    iniFile.SetValue(section, keyname, null);

                    // The list was read before the removals, so the deleted name is filtered out
                    // explicitly. The first remaining entry becomes the chosen key even when the
                    // deleted key was not the chosen one: deleting key2 from key0, key1, key2 sets
                    // the chosen id to 0.
                    string firstKeyAfterDeletion = list
                   .Where(key => !key.KeyName.ToLower().Equals(keyname.ToLower())) //E.g. key1
                   .Select(key => key.KeyName)
                   .FirstOrDefault();
                    if (!string.IsNullOrEmpty(firstKeyAfterDeletion))
                    {
                        iniFile.SetValue(section, CHOSEN_KEY_ID, firstKeyAfterDeletion.Substring(3));
                    }
                }
            }

            BindKey(section);
        }

        //This is a setup function, and assign the values to indicatiate which key is using
        private void BindKey(string section)
        {
            List<DataGridObject> list;
            DataGridView gride;
            QuasaliaKey choosedKey;
            Label lblmsg;
            string txtValue;
            if (section == SERVER_KEYS)
            {
                // Reading CurrentAuthKey re-reads the section, and that read sets ChosenKeyID
                // before GetChosenKey uses it.
                list = ListAuthKey;
                gride = dgvAuthkey;
                choosedKey = CurrentAuthKey;
                lblmsg = lblAuthkeyMsg;
                txtValue = "Authorization";
            }
            else if (section == PLATFORM_KEY)
            {
                list = ListPlatformKey;
                gride = dgvPlatfromKey;
                choosedKey = CurrentPlatformKey;
                lblmsg = lblPlatformMsg;
                txtValue = "Platform";
            }
            else
            {
                return;
            }
            if (list == null)
            {
                return;
            }
            // With column generation off, only the designer's six columns appear, bound to
            // DataGridObject properties by DataPropertyName.
            gride.AutoGenerateColumns = false;
            gride.DataSource = list;

            if (choosedKey != null && choosedKey.KeyData != null)
            {
                // The label shows the chosen key's Id as hex, the same text that fills the KeyId
                // column.
                Msg.InfoLabel(lblmsg, string.Format(" Current {0} key: {1}", txtValue, Misc.ToHexStr(choosedKey.Id)));
            }
            else
            {
                Msg.ErrorLabel(lblmsg, string.Format("Current {0} key: Not Set", txtValue));
            }

            if (gride.RowCount > 0)
            {
                // Moves the current cell to the row whose KeyId matches the chosen key, or to row
                // 0 when none does.
                gride.CurrentCell = gride.Rows[GetIndexRow(gride, choosedKey)].Cells[0];
            }

            // Delete, export and edit stay enabled only while the grid has rows; generate and
            // import are never disabled here.
            if (gride.RowCount < 1)
            {
                IsEnabledButons(false, section);
                return;
            }
            IsEnabledButons(true, section);
        }

        private void SetCurrentKey(string section)
        {
            DataGridView gridView;
            if (section == SERVER_KEYS)
            {
                gridView = dgvAuthkey;
            }
            else if (section == PLATFORM_KEY)
            {
                gridView = dgvPlatfromKey;
            }
            else
            {
                return;
            }
            // A click on any cell stores the selected row's id as the chosen one, e.g. key2 stores
            // 2, and rebinds so the label follows.
            if (gridView.RowCount == 0)
            {
                return;
            }

            var keyname = GetSelectedKeyName(gridView);
            if (!string.IsNullOrEmpty(keyname))
            {
                iniFile.SetValue(section, CHOSEN_KEY_ID, keyname.Substring(3));
                BindKey(section);
            }
        }

        private void EditSelectedKey(string section)
        {
            DataGridView gridView;
            if (section == SERVER_KEYS)
            {
                gridView = dgvAuthkey;
            }
            else if (section == PLATFORM_KEY)
            {
                gridView = dgvPlatfromKey;
            }
            else
            {
                return;
            }
            if (gridView.RowCount == 0)
            {
                return;
            }
            using (var inputDlg = new dlgInput())
            {
                inputDlg.lblName.Text = "Key Name:  ";
                // Cell 2 is the Name column and cell 3 the Description column, in designer order.
                inputDlg.txtValue.Text = gridView.SelectedRows[0].Cells[2].Value.ToString();

                // DlgItem adds a second field to the same dialog; its Value is read after the
                // dialog closes.
                var inputDlgDesc = new dlgInput.DlgItem(inputDlg, "Description:", gridView.SelectedRows[0].Cells[3].Value.ToString());
                if (inputDlg.ShowDialog() != DialogResult.OK) return;
                if (string.IsNullOrWhiteSpace(inputDlg.txtValue.Text))
                {
                    Msg.Error("The key name cannot be empty.", ERROR, MessageBoxButtons.OK);
                    return;
                }

                // The Id cell value forms the entry suffix, matching the key<N> entry of this row.
                var keyid = gridView.SelectedRows[0].Cells[0].Value;
                iniFile.SetValue(section, "nameKey" + keyid, inputDlg.txtValue.Text);
                iniFile.SetValue(section, "descKey" + keyid, inputDlgDesc.Value);
                // Clearing the type makes later loads of this entry use the one-argument
                // QuasaliaKey constructor, as for imported keys.
                iniFile.SetValue(section, "typeKey" + keyid, null);
            }
            BindKey(section);
        }

        /// <summary>
        /// Both grids are filled when the control loads, and again on every Enter below.
        /// </summary>
        private void KeyManagement_Load(object sender, EventArgs e)
        {
            BindKey(SERVER_KEYS);
            BindKey(PLATFORM_KEY);
        }

        /// <summary>
        /// Raised by the Close button and by Escape; subscribers handle closing, and with none
        /// attached nothing happens.
        /// </summary>
        public event EventHandler OnClose;

        private void BtnCloseTabKeyManagement_Click(object sender, EventArgs e)
        {
            OnClose?.Invoke(sender, e);
        }

        // +----------+
        // |  Button  |
        // +----------+
        private void BtnImportPlatformKey_Click(object sender, EventArgs e)
        {
            ImportKey(PLATFORM_KEY);
        }

        private void BtnImportAuthKey_Click(object sender, EventArgs e)
        {
            ImportKey(SERVER_KEYS);
        }

        private void BtnExportAuthKey_Click(object sender, EventArgs e)
        {
            ExportKey(SERVER_KEYS);
        }

        private void BtnExportPlatformKey_Click(object sender, EventArgs e)
        {
            ExportKey(PLATFORM_KEY);
        }

        private void BtnDeleteAuthKey_Click(object sender, EventArgs e)
        {
            DeleteSelectedKey(SERVER_KEYS);
        }

        private void BtnDeletePlatformKey_Click(object sender, EventArgs e)
        {
            DeleteSelectedKey(PLATFORM_KEY);
        }

        private void AuthKeyRow_Click(object sender, DataGridViewCellEventArgs e)
        {
            SetCurrentKey(SERVER_KEYS);
        }
        private void PlatformKeyRow_Click(object sender, DataGridViewCellEventArgs e)
        {
            SetCurrentKey(PLATFORM_KEY);
        }

        private void BtnGenerateAuthKey_Click(object sender, EventArgs e)
        {
            GenerateKey(SERVER_KEYS);
        }
        private void BtnGeneratePlatformKey_Click(object sender, EventArgs e)
        {
            GenerateKey(PLATFORM_KEY);
        }

        private void BtnEditAuthKey_Click(object sender, EventArgs e)
        {
            EditSelectedKey(SERVER_KEYS);
        }
        private void BtnEditPlatformKey_Click(object sender, EventArgs e)
        {
            EditSelectedKey(PLATFORM_KEY);
        }

        /// <summary>
        /// Entering the control re-reads both sections from the ini file, so edits made while it
        /// was inactive show up, and then focuses the authorization grid.
        /// </summary>
        private void FrmKeyManagement_Enter(object sender, EventArgs e)
        {
            BindKey(SERVER_KEYS);
            BindKey(PLATFORM_KEY);
            dgvAuthkey.Select();
        }

        /// <summary>
        /// Matches cell 1, the KeyId column, against the hex form of the key's Id; a null key, a
        /// key without data or no match all give row 0.
        /// </summary>
        private int GetIndexRow(DataGridView dataGridView, QuasaliaKey obj)
        {
            if (obj != null)
            {
                if (obj.KeyData != null)
                {
                    for (int i = 0; i < dataGridView.RowCount; i++)
                    {
                        if (dataGridView.Rows[i].Cells[1].Value.Equals(Misc.ToHexStr(obj.Id)))
                        {
                            return i;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Get the bytes from a key file.
        /// </summary>
        /// <returns>The bytes of the key or null in case an error.</returns>
        private byte[] ReadAllBytesKey()
        {
            // The ShowDialog result is not checked; an empty FileName marks a cancel.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                string pattern = "*.bin;*.key";
                dialog.Filter = "MS keys files (" + pattern + ")|" + pattern + "|All files (*.*)|*.*";
                dialog.ShowDialog();
                if (string.IsNullOrEmpty(dialog.FileName))
                {
                    return null;
                }
                // Any read or parse exception inside this block returns null without a message.
                try
                {
                    byte[] keyData = File.ReadAllBytes(dialog.FileName);
                    if (keyData.Length == 0) return null;
                    // Blobs longer than 500 bytes whose 32-bit value at offset 8 differs from the
                    // constant are taken to carry a 16-byte header, which RemoveByte strips before
                    // validation.
                    if (keyData.Length > 500 && BitConverter.ToUInt32(keyData, 8) != 0x32415352)
                        keyData = RemoveByte(keyData, 16); //SEED key header
                    if (!ValidateByteKey(keyData))
                    {
                        Msg.Error("Cannot import the key.", ERROR, MessageBoxButtons.OK);
                        return null;
                    }
                    LastImportFileName = dialog.FileName;
                    return keyData;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// Sets the three row-dependent buttons of one section; a name that matches neither
        /// constant changes nothing.
        /// </summary>
        private void IsEnabledButons(bool status, string buttontype)
        {
            if (buttontype.Equals(SERVER_KEYS))
            {
                this.btnDeleteAuthKey.Enabled = status;
                this.btnExportAuthKey.Enabled = status;
                this.btnEditAuthKey.Enabled = status;
            }
            if (buttontype.Equals(PLATFORM_KEY))
            {
                this.btnDeletePlatformkey.Enabled = status;
                this.btnExportPlatfomkey.Enabled = status;
                this.btnEditPlatformKey.Enabled = status;
            }
        }


        /// <summary>
        /// Re-evaluated on each read: it re-parses the section and builds a new QuasaliaKey, or
        /// returns null when no entry matches the chosen id.
        /// </summary>
        public static QuasaliaKey CurrentAuthKey
        {
            get
            {
                return GetChosenKey(ListAuthKey);
            }
        }

        public QuasaliaKey CurrentPlatformKey
        {
            get
            {
                return GetChosenKey(ListPlatformKey);
            }
        }

        private bool SaveKeyFileDialog(byte[] keyData)
        {
            string pattern = "*.bin;*.key";
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "MS key files (" + pattern + ")|" + pattern + "|All files (*.*)|*.*";
                // The start folder is the last export folder saved under KeyManagementDir,
                // defaulting to C:\; a successful pick stores the new folder.
                dialog.InitialDirectory = (string)RegKey.LoadAppSetting("KeyManagementDir", "C:\\");
                dialog.CheckPathExists = true;
                dialog.ShowDialog();
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    RegKey.SaveAppSetting("KeyManagementDir", Path.GetDirectoryName(dialog.FileName));
                    // Write exceptions propagate to the catch in ExportKey.
                    File.WriteAllBytes(dialog.FileName, keyData);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A blob counts as valid when the QuasaliaKey constructor accepts it without throwing.
        /// </summary>
        private bool ValidateByteKey(byte[] keyData)
        {
            try
            {
                new QuasaliaKey(keyData);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool IsKeyAlready(byte[] keyData, List<DataGridObject> listKey)
        {
            if (keyData == null)
            {
                return false;
            }
            if (listKey == null)
            {
                return false;
            }
            if (listKey.Count == 0)
            {
                return false;
            }

            // The blob is read as an RSA CSP blob. Its id is the CRC32 of the modulus after
            // Misc.Reverse, written as hex and compared case-insensitively with each row's KeyId.
            try
            {
                RSAParameters parameters;
                using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider())
                {
                    provider.ImportCspBlob(keyData);
                    parameters = provider.ExportParameters(true);
                    uint keyId = CRC32.ComputeHash(Misc.Reverse(parameters.Modulus));
                    var elementWithMatchingKey = listKey
                    .Where(key => key.KeyId.ToLower().Equals(Misc.ToHexStr(keyId).ToLower()))
                    .Select(key => key.KeyId)
                    .FirstOrDefault();
                    if (string.IsNullOrEmpty(elementWithMatchingKey))
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a blob the RSA provider cannot import, shows the error and
                // returns true, so ImportKey stops as if the key were already present.
                Msg.Error("Cannot get key parameters:\r\n" + ex.Message, ERROR, MessageBoxButtons.OK);
                return true;
            }
        }

        /// <summary>
        /// Remove a number of bytes in the begining of a byte array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="numBytes">The number bytes to remove.</param>
        /// <returns>A array without the bytes removed</returns>
        private byte[] RemoveByte(byte[] data, int numBytes)
        {
            // numBytes must not exceed data.Length, or the array size is negative and the
            // constructor throws; ReadAllBytesKey calls this only for blobs over 500 bytes.
            byte[] temp = new byte[data.Length - numBytes];
            Array.Copy(data, numBytes, temp, 0, temp.Length);
            return temp;
        }

        
        // Get a key property value from settings.ini. Returns empty string if not found.
        private static string GetKeyProp(string section, string propName, int id)
        {
            // GetKeys yields name=value strings. A null result means the section has no entries,
            // and an empty string means there is no entry for this id.
            string[] keys = iniFile.GetKeys(section);
            if (keys == null || keys.Length == 0)
            {
                return null;
            }
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i].StartsWith(propName))
                {
                    var data = keys[i].Split('=');
                    // The text after the prefix must be an integer, e.g. nameKey12 gives 12;
                    // anything else makes int.Parse throw.
                    if (int.Parse(data[0].Substring(propName.Length)) == id)
                    {
                        return data[1];
                    }
                }
            }
            return "";
        }

        // Load all of the settings.ini keys ending with: key<Number>
        private static List<DataGridObject> GetAllKeyFromConfig(string section)
        {
            List<DataGridObject> list = new List<DataGridObject>();
            string[] keys = iniFile.GetKeys(section);
            if (keys == null || keys.Length == 0)
            {
                return list;
            }

            for (int i = 0; i < keys.Length; i++)
            {
                // Any entry whose text contains the chosen-id name updates the static ChosenKeyID;
                // a section without that entry leaves the previous value, which may come from the
                // other section.
                if (keys[i].Contains(CHOSEN_KEY_ID))
                {
                    var data = keys[i].Split('=');
                    if (data.Length != 0)
                    {
                        ChosenKeyID = int.Parse(data[1]);
                    }
                }
                else if (keys[i].StartsWith("key"))
                {
                    // Only entries starting with lowercase key are key blobs; nameKey, descKey and
                    // typeKey start with other letters and are read through GetKeyProp instead.
                    var data = keys[i].Split('=');
                    // Reverses the ~ and ! substitution made when saving.
                    string strData = data[1].Replace("~", "\n").Replace("!", "\r");
                    DataGridObject dgo = new DataGridObject();
                    dgo.KeyName = data[0];      //e.g. key1
                    dgo.Id = int.Parse(data[0].Substring(3));   //e.g. 1
                    dgo.Name = GetKeyProp(section, "nameKey", dgo.Id); //Add a name
                    dgo.Desc = GetKeyProp(section, "descKey", dgo.Id); //Add description...
                    dgo.Type = GetKeyProp(section, "typeKey", dgo.Id);
                    QuasaliaKey finalKey = null;
                    try
                    {
                        byte[] byteValue = iniFile.CryptStringToBinary(strData);
                        // A non-empty stored type, as written by GenerateKey, selects the
                        // two-argument constructor; an empty one, from import or edit, selects the
                        // one-argument constructor. The displayed Type is then replaced by the
                        // key's own KeyType.
                        if (dgo.Type != "") finalKey = new QuasaliaKey(byteValue, dgo.Type);
                        else finalKey = new QuasaliaKey(byteValue);
                        dgo.KeyId = Misc.ToHexStr(finalKey.Id); //Key id as hex string
                        dgo.KeyData = finalKey.KeyData;    //Key as bytes
                        dgo.Type = finalKey.KeyType;       //Key type
                        dgo.Size = finalKey.KeySize.ToString(); //shortened to int string
                        list.Add(dgo); //Add it all to the list (list defined at top)
                    }
                    catch (Exception ex)
                    {
                        // A key that fails to decode or construct is reported and left out of the
                        // list, so the grid and the list stay index-aligned for ExportKey.
                        Msg.Error("Cannot load key: " + data[0] + "\r\n" + ex.Message, ERROR, MessageBoxButtons.OK);
                    }
                }
            }
            return list;
        }

        // Using the chosen key id, get the key data from the list of keys...
        private static QuasaliaKey GetChosenKey(List<DataGridObject> listDataGridObject)
        {
            try
            {
                QuasaliaKey selectedKey = null;
                if (listDataGridObject != null && listDataGridObject.Count > 0)
                {
                    // Finds the entry named key<ChosenKeyID>, ignoring case, so ChosenKeyID 2
                    // selects key2; ChosenKeyID must have been set by the list read that produced
                    // the argument.
                    var keyData = listDataGridObject
                  .Where(blob => blob.KeyName.ToLower().Equals(string.Format("key{0}", ChosenKeyID).ToLower()))
                  .Select(blob => blob.KeyData)
                  .FirstOrDefault();
                    if (keyData != null && keyData.Length != 0)
                    {
                        // Rebuilt with the one-argument constructor whatever type is stored.
                        selectedKey = new QuasaliaKey(keyData);
                    }
                }
                return selectedKey;
            }
            catch (Exception ex)
            {
                Msg.Error(string.Format("Cannot load key: key{0} \r\n{1}", ChosenKeyID, ex.Message), ERROR, MessageBoxButtons.OK);
                return null;
            }
        }

        /// <summary>
        /// Looks for and finds an Auth key, using the keyID
        /// </summary>
        /// <param name="id">Key ID to lookup in list , e.g. 0x0625A67E , Type is uint</param>
        /// <returns>if found Valid QuasaliaKey , if not found null</returns>
        public static QuasaliaKey GetAuthKeyById(uint id)
        {
            try
            {
                QuasaliaKey selectedKey = null;
                // ListAuthKey is read anew on each access, up to three times here, and each read
                // re-parses the section and resets ChosenKeyID.
                if (ListAuthKey != null && ListAuthKey.Count > 0)
                {
                    // Each KeyId hex string is parsed with Misc.ParseHex and compared with id; the
                    // first match wins, and no match gives null.
                    var keyData = ListAuthKey
                  .Where(blob => Misc.ParseHex(blob.KeyId).Equals(id))
                  .Select(blob => blob.KeyData)
                  .FirstOrDefault();
                    if (keyData != null && keyData.Length != 0)
                    {
                        selectedKey = new QuasaliaKey(keyData);
                    }
                }
                return selectedKey;
            }
            catch (Exception ex)
            {
                Msg.Error(string.Format("Cannot load key: key{0} \r\n{1}", ChosenKeyID, ex.Message), ERROR, MessageBoxButtons.OK);
                return null;
            }
        }

        // To control the KeyManagement box using keyboard
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape raises OnClose with a null sender and null arguments and is consumed; other
            // keys get the base handling.
            if (keyData == Keys.Escape)
            {
                this.BtnCloseTabKeyManagement_Click(null, null);
                // true signals the message handled, false if not handled.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
