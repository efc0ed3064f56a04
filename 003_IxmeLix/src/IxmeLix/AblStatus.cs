using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using ServerEmulator2;
using Tpm2Lib;
using CydaVan;
using QuasaliaUtil;
using DrasaNia;

namespace IxmeLix
    {
    public partial class AblStatus : UserControl
        {
        private FwStatus fwStatus;
        public Control AblMsgCfgControl;
        public AblMsgConfigure AblMsgConfigureControl;
        private bool FormReady = false;

        /// <summary>
        /// BadRescueKeyHash is the SHA-256 of the last rescue key that failed to decrypt
        /// QuasaliaBtlEncryptKeyRsc. Refreshes run on every tab switch, so this stops a known-bad
        /// key from being retried each time. Setting a different RescueKey allows a new attempt.
        /// </summary>
        public byte[] RescueKey = null;
        public byte[] BadRescueKeyHash = null;

        public Tpm2Key DecryptKey = null;

        byte[] _RawPayload = null;

        byte[] varQuasaliaBtlAuthKey;
        byte[] varQuasaliaBtlStatus;
        byte[] varQuasaliaBtlState;
        byte[] varQuasaliaBtlStateEnc;
        byte[] varQuasaliaBtlNonce;
        byte[] varQuasaliaBtlNonceHash;
        byte[] varQuasaliaBtlDecryptKey;
        byte[] varQuasaliaBtlEncryptKey;
        byte[] varQuasaliaBtlEncryptKeyRsc;
        byte[] varQuasaliaBtlMailbox;
        byte[] varQuasaliaBtlSignKey;
        byte[] varQuasaliaBtlSignKeyDpr;
        byte[] varQuasaliaBtlSignCert;
        byte[] varDebugEncryptKey;
        byte[] varDebugTestCfg;
        byte[] EncryptKey = null;

        byte[] ReadVariable(string name)
            {
            uint x;
            return fwStatus.ReadVariable(name, "d7c15df7-2882-46e0-b5fb-5b353ed94155", out x);
            }

        byte[] ReadVariable(string name, out uint attr)
            {
            return fwStatus.ReadVariable(name, "d7c15df7-2882-46e0-b5fb-5b353ed94155", out attr);
            }

        byte[] ReadVariable(string name, string guid, out uint attr)
            {
            return fwStatus.ReadVariable(name, guid, out attr);
            }

        /// <summary>
        /// The SHA-256 of the rescue key, 32 bytes, or null without one. It decrypts
        /// QuasaliaBtlSignKeyDpr, and the Deprovision message sends the same hash.
        /// </summary>
        byte[] DeprovisionKey => RescueKey == null ? null : SHA256.Create().ComputeHash(RescueKey);

        /// <summary>
        /// Clearing the payload also clears the Payload info tab. A non-null value leaves the tab
        /// as it is.
        /// </summary>
        public byte[] RawPayload
            {
            get => _RawPayload;
            set
                {
                _RawPayload = value;
                if (value == null)
                    AblStatusInfo.SetInfo("Payload", null);
                }
            }

        public bool EncryptPayload
            {
            get => chkEncrypt.Checked;
            set => chkEncrypt.Checked = value;
            }

        /// <summary>
        /// This is Null when nothing is selected.
        /// </summary>
        public QuasaliaBtlMessageType SelectedMsgType => cmbAblMsgType.SelectedIndex < 0 ? QuasaliaBtlMessageType.Null : (QuasaliaBtlMessageType)cmbAblMsgType.SelectedItem;

        public AblStatus(FwStatus fwStatus)
            {
            InitializeComponent();

            // Don't actually do the things unless we aren't in the forms designer.
            if (DesignMode)
                return;

            this.fwStatus = fwStatus;

            AblMsgConfigureControl = new AblMsgConfigure(this);

            cmbAblMsgType.DataSource = Enum.GetValues(typeof(QuasaliaBtlMessageType));

            fwStatus.OnUpdateVars += FwStatus_OnUpdateVars;
            AblStatusInfo.AddTab("QuasaliaBtlStatus");
            AblStatusInfo.AddTab("QuasaliaBtlState");
            AblStatusInfo.AddTab("QuasaliaBtlStateEnc");
            AblStatusInfo.AddTab("QuasaliaBtlNonce");
            AblStatusInfo.AddTab("QuasaliaBtlNonceHash");
            AblStatusInfo.AddTab("QuasaliaBtlAuthKey");
            AblStatusInfo.AddTab("QuasaliaBtlDecryptKey");
            AblStatusInfo.AddTab("QuasaliaBtlEncryptKey");
            AblStatusInfo.AddTab("QuasaliaBtlEncryptKeyRsc");
            AblStatusInfo.AddTab("QuasaliaBtlMailbox");
            AblStatusInfo.AddTab("QuasaliaBtlSignKey", out TextBox tb);
            tb.ScrollBars = ScrollBars.Vertical;
            AblStatusInfo.AddTab("QuasaliaBtlSignKeyDpr", out TextBox tb2);
            tb2.ScrollBars = ScrollBars.Vertical;
            AblStatusInfo.AddTab("QuasaliaBtlSignCert", out TextBox tb3);
            tb3.ScrollBars = ScrollBars.Vertical;
            AblStatusInfo.AddTab("DebugEncryptKey");
            AblStatusInfo.AddTab("RescueKey");

            InfoTabs.OnSwitchTab += InfoTabs_OnSwitchTab;

            FwStatus_OnUpdateVars(null, null);
            }

        /// <summary>
        /// With emulated variables the panel is not refreshed on tab switches.
        /// </summary>
        private void InfoTabs_OnSwitchTab(object sender, EventArgs e)
            {
            if (!VarEmu.VariablesEmulated)
                FwStatus_OnUpdateVars(null, null);
            }

        /// <summary>
        /// DebugTestCfg is read as three 32-bit values, and only the third, the PCR bitmask, is
        /// used. A value shorter than 12 bytes makes ReadUInt32 throw. FormReady stays false while
        /// the lists are rebuilt, so checking items does not write the variable back.
        /// </summary>
        private void GetDebugTestCfg()
            {
            uint attr;
            FormReady = false;
            varDebugTestCfg = ReadVariable("DebugTestCfg", out attr);
            uint pcrs = 0;
            if (varDebugTestCfg != null)
                {
                BinaryReader br = new BinaryReader(new MemoryStream(varDebugTestCfg));
                br.ReadUInt32();
                br.ReadUInt32();
                pcrs = br.ReadUInt32();
                }
            lvDkPcrs.Items.Clear();
            lvDekPcrs.Items.Clear();
            // The first list holds PCR0 to PCR7 and the second PCR8 to PCR15. For example, pcrs
            // 0x0103 checks PCR0 and PCR1 in the first list and PCR8 in the second.
            CreatePcrList(lvDkPcrs, "0x00ff", pcrs);
            CreatePcrList(lvDekPcrs, "0xff00", pcrs);
            FormReady = true;
            }

        /// <summary>
        /// Only bits 0 to 15 of the mask are considered, so higher bits in pcrs are never shown.
        /// </summary>
        void CreatePcrList(ListView lv, string pcrMaskText, uint pcrs)
            {
            uint pcrMask = Misc.ParseHex(pcrMaskText);
            for (int i = 0; i < 16; i++)
                {
                uint bit = (uint)(1 << i);
                if ((pcrMask & bit) > 0)
                    {
                    ListViewItem item = lv.Items.Add("PCR" + i.ToString());
                    if ((pcrs & bit) > 0)
                        item.Checked = true;
                    }
                }
            }

        /// <summary>
        /// The PCR number is parsed from the item text after the three-letter "PCR" prefix, so item
        /// names must keep the form CreatePcrList gives them. For example, PCR0 and PCR9 checked
        /// give 0x201.
        /// </summary>
        uint GetPcrsToExtend()
            {
            uint emuPcrs = 0;
            foreach (ListViewItem li in lvDkPcrs.Items)
                if (li.Checked)
                    emuPcrs |= (uint)1 << (int)Misc.ParseInt(li.Text.Substring(3));
            foreach (ListViewItem li in lvDekPcrs.Items)
                if (li.Checked)
                    emuPcrs |= (uint)1 << (int)Misc.ParseInt(li.Text.Substring(3));
            return emuPcrs;
            }

        private void FwStatus_OnUpdateVars(object sender, EventArgs e)
            {
            // Raw hex is shown when there is no key, when Show Encrypted is checked or when the
            // variable is missing. A failed decryption still shows the ciphertext.
            void dispEnc(string name, byte[] var, byte[] key)
                {
                if (key == null || chkShowEncrypted.Checked || var == null)
                    {
                    AblStatusInfo.SetInfo(name, Misc.Bin2HexText(var, true));
                    return;
                    }
                byte[] dec = Crypto.AesDecrypt(var, key);
                if (dec == null)
                    AblStatusInfo.SetInfo(name, "Decryption failed. Encrypted data:\r\n" + Misc.Bin2HexText(var, true));
                else
                    AblStatusInfo.SetInfo(name, "Decrypted:\r\n" + Misc.Bin2HexText(dec, true));
                }

            // Hidden panels skip the reads entirely, including the call made from the constructor.
            if (!Visible)
                return;

            varQuasaliaBtlStatus = ReadVariable("QuasaliaBtlStatus");
            varQuasaliaBtlState = ReadVariable("QuasaliaBtlState");
            varQuasaliaBtlStateEnc = ReadVariable("QuasaliaBtlStateEnc");
            varQuasaliaBtlNonce = ReadVariable("QuasaliaBtlNonce");
            varQuasaliaBtlNonceHash = ReadVariable("QuasaliaBtlNonceHash");
            varQuasaliaBtlAuthKey = ReadVariable("QuasaliaBtlAuthKey");
            varQuasaliaBtlDecryptKey = ReadVariable("QuasaliaBtlDecryptKey");
            varQuasaliaBtlEncryptKey = ReadVariable("QuasaliaBtlEncryptKey");
            varQuasaliaBtlEncryptKeyRsc = ReadVariable("QuasaliaBtlEncryptKeyRsc");
            varQuasaliaBtlMailbox = ReadVariable("QuasaliaBtlMailbox");
            varQuasaliaBtlSignKey = ReadVariable("QuasaliaBtlSignKey");
            varQuasaliaBtlSignKeyDpr = ReadVariable("QuasaliaBtlSignKeyDpr");
            varQuasaliaBtlSignCert = ReadVariable("QuasaliaBtlSignCert");
            varDebugEncryptKey = ReadVariable("DebugEncryptKey");

            // Key choice runs in order. Show Encrypted turns decryption off. A 32-byte
            // QuasaliaBtlEncryptKeyRsc is used as the key directly. Otherwise the rescue key
            // decrypts that variable, unless it is the same key that already failed.
            if (chkShowEncrypted.Checked)
                EncryptKey = null;
            else if (varQuasaliaBtlEncryptKeyRsc?.Length == 32)
                EncryptKey = varQuasaliaBtlEncryptKeyRsc;
            else if (RescueKey == null)
                EncryptKey = null;
            else if (BadRescueKeyHash == null || !BadRescueKeyHash.SequenceEqual(SHA256.Create().ComputeHash(RescueKey)))
                {
                EncryptKey = Crypto.AesDecrypt(varQuasaliaBtlEncryptKeyRsc, RescueKey);
                if (EncryptKey == null)
                    BadRescueKeyHash = SHA256.Create().ComputeHash(RescueKey);
                }
            // A 32-byte DebugEncryptKey overrides whichever key was chosen above. Show Encrypted
            // still forces raw display, because the display code checks the box itself.
            if (varDebugEncryptKey?.Length == 32)
                {
                if (EncryptKey == null)
                    EncryptKey = new byte[32];
                Array.Copy(varDebugEncryptKey, EncryptKey, varDebugEncryptKey.Length);
                }
            if (varQuasaliaBtlDecryptKey != null)
                {
                DecryptKey = new Tpm2Key(varQuasaliaBtlDecryptKey);

                if (DecryptKey.TpmPublic.type == TpmAlgId.Ecc)
                    txtEncType.Text = "ECC";

                if (DecryptKey.TpmPublic.type == TpmAlgId.First)
                    txtEncType.Text = "RSA";

                chkEncrypt.Enabled = true;
                }
            else
                {
                DecryptKey = null;
                txtEncType.Text = "";
                }

            if (chkShowHex.Checked)
                {
                AblStatusInfo.SetInfo("QuasaliaBtlStatus", Misc.Bin2HexText(varQuasaliaBtlStatus, true));
                AblStatusInfo.SetInfo("QuasaliaBtlState", Misc.Bin2HexText(varQuasaliaBtlState, true));
                AblStatusInfo.SetInfo("QuasaliaBtlMailbox", Misc.Bin2HexText(varQuasaliaBtlMailbox, true));
                AblStatusInfo.SetInfo("QuasaliaBtlDecryptKey", Misc.Bin2HexText(varQuasaliaBtlDecryptKey, true));
                }
            else
                {
                QuasaliaBtlStatusVariable status = new QuasaliaBtlStatusVariable();
                AblStatusInfo.SetInfo("QuasaliaBtlStatus", status.Parse(varQuasaliaBtlStatus));
                QuasaliaBtlStateVariable state = new QuasaliaBtlStateVariable();
                AblStatusInfo.SetInfo("QuasaliaBtlState", state.Parse(varQuasaliaBtlState));
                SecMsg mailbox = new SecMsg(null, null);
                AblStatusInfo.SetInfo("QuasaliaBtlMailbox", mailbox.Parse(varQuasaliaBtlMailbox));
                QuasaliaBtlDecryptKey decryptKey = new QuasaliaBtlDecryptKey();
                AblStatusInfo.SetInfo("QuasaliaBtlDecryptKey", decryptKey.Parse(varQuasaliaBtlDecryptKey));
                }
            dispEnc("QuasaliaBtlSignKey", varQuasaliaBtlSignKey, EncryptKey);
            dispEnc("QuasaliaBtlSignKeyDpr", varQuasaliaBtlSignKeyDpr, DeprovisionKey);

            // Unlike dispEnc, a failed decryption here clears the tab. Decrypted data is parsed as
            // InfoRecords unless Show Hex is checked.
            if (EncryptKey == null || chkShowEncrypted.Checked)
                AblStatusInfo.SetInfo("QuasaliaBtlStateEnc", Misc.Bin2HexText(varQuasaliaBtlStateEnc, true));
            else
                {
                byte[] stateDecrypted = Crypto.AesDecrypt(varQuasaliaBtlStateEnc, EncryptKey);
                if (stateDecrypted != null)
                    {
                    if (chkShowHex.Checked)
                        AblStatusInfo.SetInfo("QuasaliaBtlStateEnc", "Decrypted:\r\n" + Misc.Bin2HexText(stateDecrypted, true));
                    else
                        {
                        List<InfoRecord> recs = InfoRecord.GetRecords(new BinaryReader(new MemoryStream(stateDecrypted)));
                        string res = InfoRecord.Parse(recs, new StringWriter(), true);
                        AblStatusInfo.SetInfo("QuasaliaBtlStateEnc", "Decrypted:\r\n" + res);
                        }
                    }
                else
                    AblStatusInfo.SetInfo("QuasaliaBtlStateEnc", null);
                }
            AblStatusInfo.SetInfo("QuasaliaBtlNonce", Misc.Bin2HexText(varQuasaliaBtlNonce, true));
            AblStatusInfo.SetInfo("QuasaliaBtlNonceHash", Misc.Bin2HexText(varQuasaliaBtlNonceHash, true));
            AblStatusInfo.SetInfo("QuasaliaBtlAuthKey", Misc.Bin2HexText(varQuasaliaBtlAuthKey, true));

            AblStatusInfo.SetInfo("QuasaliaBtlEncryptKey", Misc.Bin2HexText(varQuasaliaBtlEncryptKey, true));
            AblStatusInfo.SetInfo("QuasaliaBtlEncryptKeyRsc", Misc.Bin2HexText(varQuasaliaBtlEncryptKeyRsc, true));
            AblStatusInfo.SetInfo("DebugEncryptKey", Misc.Bin2HexText(varDebugEncryptKey, true));
            AblStatusInfo.SetInfo("RescueKey", Misc.Bin2HexText(RescueKey, true));
            AblStatusInfo.SetInfo("QuasaliaBtlSignCert", Misc.Bin2HexText(varQuasaliaBtlSignCert, true));
            }

        /// <summary>
        /// Every listed type uses the same configure control and differs only in the default for
        /// Encrypt. A type not listed leaves Configure disabled.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
            {
            btnConfigure.Enabled = false;
            AblMsgCfgControl = null;
            if (cmbAblMsgType.SelectedItem == null)
                return;
            switch (cmbAblMsgType.SelectedItem.ToString())
                {
                case "Playbook":
                case "Configure":
                case "Reconcile":
                case "DeviceToken":
                    chkEncrypt.Checked = true;
                    AblMsgCfgControl = AblMsgConfigureControl;
                    break;
                case "Deprovision":
                case "Null":
                case "CustomPayload":
                    chkEncrypt.Checked = false;
                    AblMsgCfgControl = AblMsgConfigureControl;
                    break;
                }
            if (AblMsgCfgControl != null)
                btnConfigure.Enabled = true;
            // Index 0 is never saved, so choosing the first entry keeps the earlier stored choice.
            if (cmbAblMsgType.SelectedIndex > 0)
                RegKey.SaveAppSetting("AblStatusMsgType", cmbAblMsgType.SelectedIndex);
            }

        /// <summary>
        /// DeviceToken, Null and CustomPayload send RawPayload unchanged. The other types build a
        /// payload starting with a fresh 16-byte GUID.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
            {
            byte[] payload = RawPayload;
            switch ((QuasaliaBtlMessageType)cmbAblMsgType.SelectedItem)
                {
                case QuasaliaBtlMessageType.Playbook:
                    payload = AblMsgConfigureControl.PayloadPlaybook;
                    break;
                case QuasaliaBtlMessageType.Configure:
                    payload = AblMsgConfigureControl.PayloadConfigure;
                    break;
                // This needs RescueKey to be set, because ComputeHash throws on null.
                case QuasaliaBtlMessageType.Deprovision:
                    payload = System.Guid.NewGuid().ToByteArray();
                    byte[] depKeyHash = SHA256.Create().ComputeHash(RescueKey);
                    List<InfoRecord> recs = new List<InfoRecord>();
                    recs.Add(new InfoRecord(InfoType.BtlDeprovisionKey, depKeyHash));
                    payload = Misc.ConcatArrays(payload, InfoRecord.GetBytes(recs));
                    break;
                // A manual rescue key from the configure control takes precedence. If the decrypt
                // key is missing or encryption fails, nothing is sent.
                case QuasaliaBtlMessageType.Reconcile:
                    payload = System.Guid.NewGuid().ToByteArray();
                    recs = new List<InfoRecord>();
                    if (AblMsgConfigureControl.ManualRescueKey != null)
                        recs.Add(new InfoRecord(InfoType.BtlRescueKey, AblMsgConfigureControl.ManualRescueKey));
                    else
                        recs.Add(new InfoRecord(InfoType.BtlRescueKey, RescueKey));
                    if (DecryptKey?.Public == null)
                        {
                        Msg.Error("Decrypt Key is missing, cannot encrypt.", "Error", MessageBoxButtons.OK);
                        return;
                        }
                    byte[] encRecs = Crypto.AsymEncrypt(InfoRecord.GetBytes(recs), DecryptKey);
                    if (encRecs == null)
                        {
                        Msg.Error("AsymEncrypt failed.", "Error", MessageBoxButtons.OK);
                        return;
                        }
                    payload = Misc.ConcatArrays(payload, encRecs);
                    break;
                case QuasaliaBtlMessageType.DeviceToken:
                    break;
                case QuasaliaBtlMessageType.Null:
                case QuasaliaBtlMessageType.CustomPayload:
                default:
                    break;
                }

            // The combo value is cast through int, so QuasaliaBtlMessageType and QuasaliaMessageType
            // must share numeric values.
            int messageType = (int)cmbAblMsgType.SelectedValue;
            string serverUuid = "00000000000000000000";

            // Each send overwrites AblPayload.bin in the working directory. A null payload leaves
            // the previous file in place.
            if (payload != null)
                File.WriteAllBytes("AblPayload.bin", payload);

            // The mailbox and nonce variables use the same GUID as every other read here.
            fwStatus.SendRawMessage((QuasaliaMessageType)messageType, payload, fwStatus.DeviceUUID, serverUuid, 0, "QuasaliaBtlMailbox", "d7c15df7-2882-46e0-b5fb-5b353ed94155", "QuasaliaBtlNonce", "d7c15df7-2882-46e0-b5fb-5b353ed94155");

            AblStatusInfo.SelectTab("QuasaliaBtlMailbox");
            lvPcrs_ItemChecked(null, null);
        }

        /// <summary>
        /// The configure control is shared across dialogs, so it is removed before the using block
        /// disposes the form; otherwise disposing the form would also dispose the shared control.
        /// </summary>
        private void btnConfigure_Click(object sender, EventArgs e)
            {
            if (AblMsgCfgControl == null)
                return;

            using (SecMsgConfigForm f = new SecMsgConfigForm())
                {
                f.Resize += (s, ea) =>
                    {
                    AblMsgCfgControl.Width = f.ClientSize.Width - 20;
                    AblMsgCfgControl.Height = f.ClientSize.Height - f.btnSave.Height - 40;
                    };

                f.Controls.Add(AblMsgCfgControl);

                AblMsgCfgControl.Dock = DockStyle.Fill;
                AblMsgCfgControl.Select();
                f.Text = "Configure " + cmbAblMsgType.SelectedItem?.ToString() + " Message";
                f.btnSave.Select();

                f.ShowDialog();

                f.Controls.Remove(AblMsgCfgControl);
                }
            }

        /// <summary>
        /// The stored index is clamped into the list range before it is applied. This also runs
        /// from Load, and every Enter re-reads DebugTestCfg.
        /// </summary>
        private void AblStatus_Enter(object sender, EventArgs e)
            {
            int def = (int)RegKey.LoadAppSetting("AblStatusMsgType", 0);
            if (def < 0)
                def = 0;
            if ((cmbAblMsgType.Items.Count > 0) && (def >= cmbAblMsgType.Items.Count))
                def = cmbAblMsgType.Items.Count - 1;
            cmbAblMsgType.SelectedIndex = def;

            GetDebugTestCfg();
            }

        private void AblStatus_Load(object sender, EventArgs e)
            {
            AblStatus_Enter(null, null);
            }

        /// <summary>
        /// FormReady is cleared so that setting Checked here does not re-enter lvPcrs_ItemChecked
        /// and write the variable again.
        /// </summary>
        private void SetCheckedPCRs(string pcrName, bool isChecked)
            {
            FormReady = false;
            foreach (ListViewItem item in lvDekPcrs.Items)
                if (item.Text == pcrName)
                    item.Checked = isChecked;
            foreach (ListViewItem item in lvDkPcrs.Items)
                if (item.Text == pcrName)
                    item.Checked = isChecked;
            FormReady = true;
            }

        /// <summary>
        /// The variable is rewritten with its first two values as zero, so whatever they held
        /// before is not kept. A null event argument returns without writing.
        /// </summary>
        private void lvPcrs_ItemChecked(object sender, ItemCheckedEventArgs e)
            {
            if (!FormReady) return;
            if (e == null) return;
            SetCheckedPCRs(e.Item.Text, e.Item.Checked);
            uint emuPcrs = GetPcrsToExtend();
            MemoryStream pcrMs = new MemoryStream();
            BinaryWriter pcrWriter = new BinaryWriter(pcrMs);
            pcrWriter.Write((uint)0);
            pcrWriter.Write((uint)0);
            pcrWriter.Write(emuPcrs);
            VarEmu.WriteVariable("DebugTestCfg", "d7c15df7-2882-46e0-b5fb-5b353ed94155", pcrMs.ToArray());
            }

        /// <summary>
        /// Kill does not wait for the process to exit, so the pause gives the old host time to go
        /// before a new one starts.
        /// </summary>
        private void btnStartEmulator_Click(object sender, EventArgs e)
            {
            // WinHost should not be running because we didn't start it
            // But kill it just in case
            Process proc = VarEmu.WinHostGetProcess();
            if (proc != null)
                {
                proc.Kill();
                System.Threading.Thread.Sleep(500);
                }
            
            // Start WinHost
            proc = VarEmu.WinHostStart(false);
            if (proc == null)
                Msg.Error("Cannot find a Windows hosting executable.\r\nSecMain.exe or WinHost.exe must be located in:\r\n" + VarEmu.VarEmuDir, "Error", MessageBoxButtons.OK);
            }
        }
    }
