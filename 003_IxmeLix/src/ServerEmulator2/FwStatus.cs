using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CydaVan;
using DrasaNia;
using Microsoft.Win32;
using QuasaliaUtil;

namespace ServerEmulator2
{
    /// <summary>
    /// Reads a firmware variable: name, GUID, attributes out.
    /// </summary>
    public delegate byte[] ReadVariableHandler(string name, string guid, out uint attr);

    /// <summary>
    /// The Firmware tab: the firmware status decoded from its variables (QuasaliaStatus, Nonce,
    /// the mailboxes and each vendor's ExtMsgStatus), and the secure messages sent to it.
    /// </summary>
    public class FwStatus : UserControl
    {
        /// <summary>
        /// A vendor's ExtMsgStatus variable: [u32 HandlerReturnStatus][u32 Flags][u16 Size], then
        /// Size bytes of status payload.
        /// </summary>
        public class ExtMsgHandlerStatus
        {
            public uint HandlerReturnStatus;
            public uint Flags;
            public ushort Size;
            public byte[] ExtMsgStatusRaw;
            /// <summary>Null when the variable is corrupted or was not decrypted.</summary>
            public byte[] ExtMsgStatusPayload;

            public ExtMsgHandlerStatus(byte[] raw)
            {
                ExtMsgStatusRaw = raw;
                if (raw == null || raw.Length < 10) return;
                HandlerReturnStatus = BitConverter.ToUInt32(raw, 0);
                Flags = BitConverter.ToUInt32(raw, 4);
                Size = BitConverter.ToUInt16(raw, 8);
                if (Size <= raw.Length - 10) ExtMsgStatusPayload = raw.Skip(10).Take(Size).ToArray();
            }
        }

        public static bool IsNetworkOnline;

        public event EventHandler OnRequestReboot;
        public event EventHandler OnUpdateVars;

        public ToolStripStatusLabel ToolStripStatus { get; set; }
        public string CCHost { get; set; }
        public string ApiHost { get; set; }
        public bool UefiCompliant { get; set; }

        public bool AuthKeyMailboxSet { get; private set; }
        public bool MessageMailboxSet { get; private set; }
        public bool VariablesEmulated => VarEmu.VariablesEmulated;
        public bool SecureInterfaceSupported => status?.SecureInterfaceSupported ?? false;
        public bool QuasaliaStatus_Activated => status?.Activated ?? false;
        public bool QuasaliaStatus_AuthKeyReady => status?.AuthKeyReady ?? false;
        public string DeviceESN => status?.Esn ?? "";
        public Guid DeviceUUID => status?.DeviceUuid ?? Guid.Empty;
        public uint PlatformId => status?.PlatformId ?? 0;
        public uint ServerId => status?.ServerId ?? 0;
        public ushort ProductVersionMaj => status?.ProductVersionMaj ?? 0;
        public string ProductVersionAsString => status == null ? "" : status.ProductVersionMaj + "." + status.ProductVersionMin;
        public DateTime LastAuthBlobTime => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(status?.LastAuthBlobTime ?? 0);
        public ushort Status => status?.Status ?? 0;
        public ushort EfiStatus => status?.EfiStatus ?? 0;
        public byte[] VarNonce { get; private set; }
        public QuasaliaKey CurrentAuthKey => KeyManagement.CurrentAuthKey;
        public QuasaliaMessageType SelMsgType => cbxMsgType.SelectedItem is QuasaliaMessageType t ? t : QuasaliaMessageType.Null;
        public Label EmulatorStatus { get; } = new Label { Dock = DockStyle.Bottom, Height = 48, AutoSize = false };

        readonly ReadVariableHandler read;
        QuasaliaStatus2 status;

        readonly TextBox txtStatus = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f), WordWrap = false };
        readonly ComboBox cbxMsgType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        readonly Button btnConfigure = new Button { Text = "Configure...", AutoSize = true };
        readonly Button btnSend = new Button { Text = "Send", AutoSize = true };
        readonly Button btnSendAuthBlob = new Button { Text = "Send AuthBlob", AutoSize = true };
        readonly Button btnRefresh = new Button { Text = "Refresh", AutoSize = true };

        readonly SecMsgDevice device;
        readonly SecMsgLock lockPanel;
        readonly SecMsgLaunch launch;
        readonly SecMsgAuthRevoke revoke;
        readonly SecMsgExtended extended;

        public FwStatus(ReadVariableHandler read)
        {
            this.read = read;
            SecMsg.LoadPlugins(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));
            device = new SecMsgDevice(this);
            lockPanel = new SecMsgLock(this);
            launch = new SecMsgLaunch(this);
            revoke = new SecMsgAuthRevoke(this);
            extended = new SecMsgExtended(this);

            foreach (QuasaliaMessageType t in Enum.GetValues(typeof(QuasaliaMessageType))) cbxMsgType.Items.Add(t);
            int saved = (int)RegKey.LoadAppSetting("FwStatusMsgType", (int)QuasaliaMessageType.FactoryActivate);
            cbxMsgType.SelectedItem = Enum.IsDefined(typeof(QuasaliaMessageType), saved) ? (QuasaliaMessageType)saved : QuasaliaMessageType.FactoryActivate;
            cbxMsgType.SelectedIndexChanged += (s, e) => RegKey.SaveAppSetting("FwStatusMsgType", (int)SelMsgType);

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            bar.Controls.AddRange(new Control[] { new Label { Text = "Message:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) }, cbxMsgType, btnConfigure, btnSend, btnSendAuthBlob, btnRefresh });
            Controls.Add(txtStatus);
            Controls.Add(bar);
            Controls.Add(EmulatorStatus);

            btnConfigure.Click += (s, e) => Configure();
            btnSend.Click += (s, e) => { if (SendMessage(SelMsgType, PayloadFor(SelMsgType), CurrentAuthKey, PanelServerId())) SubmitEmulated(); };
            btnSendAuthBlob.Click += (s, e) => { if (SendAuthBlob()) SubmitEmulated(); };
            btnRefresh.Click += (s, e) => UpdateCommandAndStatus();
            VarEmu.OnWinHostLoaded += (s, e) => { if (IsHandleCreated) BeginInvoke((Action)UpdateVars); else UpdateVars(); };
        }

        public byte[] ReadVariable(string name, string guid, out uint attr)
        {
            return read(name, guid, out attr);
        }

        byte[] ReadQuasalia(string name)
        {
            return read(name, QuasaliaStatus2.VariableGuid, out uint _);
        }

        public void EnvUserUpdated()
        {
            ShowStatus();
        }

        /// <summary>Called by Main's refresh timer: real variables are read again while the tab shows.</summary>
        public void RefreshAction()
        {
            if (!VariablesEmulated && Visible) UpdateVars();
            btnSendAuthBlob.Enabled = btnSend.Enabled = UefiCompliant || VariablesEmulated;
        }

        public void UpdateCommandAndStatus()
        {
            UpdateUefiCompliant();
            UpdateMailboxes();
            UpdateVars();
        }

        public void UpdateMailboxes()
        {
            AuthKeyMailboxSet = ReadQuasalia("AuthKeyMailbox")?.Length > 0;
            MessageMailboxSet = ReadQuasalia("MessageMailbox")?.Length > 0;
        }

        public void UpdateUefiCompliant()
        {
            UefiCompliant = VariablesEmulated ? Directory.Exists(VarEmu.VarEmuDir) : Uefi.CheckUefiSupported();
        }

        /// <summary>Reads the variables again, shows them and raises OnUpdateVars.</summary>
        public void UpdateVars()
        {
            status = QuasaliaStatus2.FromBytes(ReadQuasalia("QuasaliaStatus"));
            VarNonce = ReadQuasalia("Nonce");

            var list = new SortedList<Guid, ExtMsgHandlerStatus>();
            foreach (Guid vendor in SecMsg.Plugins.Keys.Concat(SecMsgExtended.LocalCommonGuidList).Distinct())
            {
                byte[] raw = read("ExtMsgStatus", vendor.ToString(), out uint _);
                if (raw != null) list[vendor] = new ExtMsgHandlerStatus(raw);
            }
            extended.ExtMsgStatusList = list;

            ShowStatus();
            OnUpdateVars?.Invoke(this, EventArgs.Empty);
        }

        void ShowStatus()
        {
            var t = new StringBuilder();
            t.AppendFormat("Variables:           {0}\r\n", VariablesEmulated ? "Emulated in " + VarEmu.VarEmuDir : "Real");
            t.AppendFormat("UEFI compliant:      {0}\r\n", UefiCompliant ? "Yes" : "No");
            if (!string.IsNullOrEmpty(CCHost)) t.AppendFormat("Environment:         {0} ({1})\r\n", CCHost, ApiHost);
            if (status == null)
            {
                t.Append("QuasaliaStatus:      not found\r\n");
            }
            else
            {
                t.AppendFormat("Status:              0x{0:x4} [{1}]\r\n", Status, QuasaliaStatus.InterpretStatus(Status, false, 0));
                t.AppendFormat("EfiStatus:            0x{0:x4} [{1}]\r\n", EfiStatus, QuasaliaStatus.InterpretEfiStatus(EfiStatus, false));
                t.AppendFormat("Activated:           {0}\r\nAuthKey ready:       {1}\r\nSecure interface:    {2}\r\n", QuasaliaStatus_Activated, QuasaliaStatus_AuthKeyReady, SecureInterfaceSupported);
                t.AppendFormat("PlatformId:          0x{0:x8}{1}\r\n", PlatformId, PlatformId == (uint)CydaVan.PlatformId.General ? " (General)" : "");
                t.AppendFormat("ServerId:            0x{0:x8}\r\nProduct version:     {1}\r\n", ServerId, ProductVersionAsString);
                t.AppendFormat("Device UUID:         {0}\r\nDevice ESN:          {1}\r\n", DeviceUUID, DeviceESN);
                t.AppendFormat("Last AuthBlob:       {0}\r\n", status.LastAuthBlobTime == 0 ? "never" : LastAuthBlobTime.ToString("u"));
            }
            foreach (Nonce n in Nonce.VarToNonces(VarNonce) ?? new List<Nonce>())
            {
                t.AppendFormat("Nonce:               KeyId 0x{0:x8}, ServerId 0x{1:x8}\r\n", n.KeyId, n.ServerId);
            }
            t.AppendFormat("AuthKeyMailbox:      {0}\r\nMessageMailbox:      {1}\r\n", AuthKeyMailboxSet ? "set" : "empty", MessageMailboxSet ? "set" : "empty");
            txtStatus.Text = t.ToString();
            if (ToolStripStatus != null && VariablesEmulated) ToolStripStatus.Text = "Emulated variables";
        }

        /// <summary>Loads the panels' defaults before a scripted send.</summary>
        public void LoadDefaults()
        {
            device.LoadDefaults();
            lockPanel.LoadDefaults();
            revoke.LoadDefaults();
        }

        UserControl PanelFor(QuasaliaMessageType type)
        {
            switch (type)
            {
                case QuasaliaMessageType.Lock:
                case QuasaliaMessageType.OfflineLock: return lockPanel;
                case QuasaliaMessageType.Launch: return launch;
                case QuasaliaMessageType.RevokeAuthKey: return revoke;
                case QuasaliaMessageType.Extended:
                case QuasaliaMessageType.ExtendedCommon: return extended;
                default: return null;
            }
        }

        void Configure()
        {
            UserControl panel = PanelFor(SelMsgType);
            var host = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            using (var f = new SecMsgConfigForm { Text = "Configure " + SelMsgType + " Message", ClientSize = new Size(780, 560) })
            {
                if (panel != null) { panel.Dock = DockStyle.Top; host.Controls.Add(panel); }
                device.Dock = DockStyle.Top;
                host.Controls.Add(device);
                f.Controls.Add(host);
                f.Shown += (s, e) => { device.Select(); panel?.Select(); };
                f.ShowDialog(this);
                host.Controls.Clear();
            }
        }

        uint PanelServerId()
        {
            return Misc.ParseHex(device.SecMsgServerId, out uint id) ? id : ServerId;
        }

        /// <summary>The payload of a message type, from its panel's values.</summary>
        byte[] PayloadFor(QuasaliaMessageType type)
        {
            switch (type)
            {
                case QuasaliaMessageType.Lock: return lockPanel.Payload;
                case QuasaliaMessageType.OfflineLock: return lockPanel.OfflineLockPayload;
                case QuasaliaMessageType.RevokeAuthKey: return revoke.Payload;
                case QuasaliaMessageType.Extended: return SecMsgExtended.Payload;
                case QuasaliaMessageType.ExtendedCommon:
                    // [u32 command: 0 ACK_STATUS, 1 GET_STATUS][u32 count][the vendor GUIDs]
                    var ms = new MemoryStream();
                    var w = new BinaryWriter(ms);
                    w.Write((uint)(SecMsgExtended.ExtCommonCmd == "GET_STATUS" ? 1 : 0));
                    w.Write((uint)SecMsgExtended.ExtCommonGuids.Count);
                    foreach (Guid g in SecMsgExtended.ExtCommonGuids) w.Write(g.ToByteArray());
                    return ms.ToArray();
                case QuasaliaMessageType.Launch:
                    // [16 application GUID][load options, UTF-16 with terminating null]
                    var app = LaunchApplications.SelectedLaunchApp;
                    if (app == null) return null;
                    return Misc.ConcatArrays(Guid.TryParse(app.AppGuid, out Guid g2) ? g2.ToByteArray() : new byte[16], Encoding.Unicode.GetBytes((app.LoadOptions ?? "") + "\0"));
                default: return null;
            }
        }

        static List<string> Split(string text)
        {
            return (text ?? "").Split(new[] { '|', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        }

        SecMsgParam DeviceParam(QuasaliaMessageType type, byte[] payload, uint serverId)
        {
            return new SecMsgParam(type)
            {
                Esn = string.IsNullOrWhiteSpace(device.SecMsgDeviceESN) ? DeviceESN : device.SecMsgDeviceESN,
                Uuid = Guid.TryParse(device.SecMsgDeviceGUID, out Guid uuid) ? uuid : DeviceUUID,
                ServerId = serverId,
                TimeStamp = (uint)Misc.DateTimeToUnixTimestamp(DateTime.UtcNow),
                IPv4List = Split(device.SecMsgRedirectIp).Select(ip => BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0)).ToList(),
                IPv6List = Split(device.SecMsgRedirectIP6).Select(ip => IPAddress.Parse(ip).GetAddressBytes()).ToList(),
                UrlList = Split(device.SecMsgRedirectURL),
                Manage = (byte)(device.SecMsgPersistSak ? 1 : 0),
                Payload = payload,
            };
        }

        public bool SendMessage(string name, QuasaliaKey authKey, uint serverId)
        {
            if (!Enum.TryParse(name, out QuasaliaMessageType type))
            {
                Msg.Error("Unknown message type " + name);
                return false;
            }
            return SendMessage(type, PayloadFor(type), authKey, serverId);
        }

        public bool SendMessage(QuasaliaMessageType type, byte[] payload, QuasaliaKey authKey, uint serverId)
        {
            if (authKey == null && type != QuasaliaMessageType.FactoryActivate)
            {
                Msg.ErrorLabel(EmulatorStatus, "No AuthKey to sign the " + type + " message.");
                Msg.Error("No AuthKey to sign the " + type + " message. Choose one in Key Management.");
                return false;
            }
            try
            {
                return WriteMailbox("MessageMailbox", QuasaliaStatus2.VariableGuid, new SecMsg(DeviceParam(type, payload, serverId), authKey).GetBytes(), type.ToString());
            }
            catch (Exception ex)
            {
                return SendFailed(type.ToString(), ex);
            }
        }

        public bool SendRawMessage(QuasaliaMessageType type, byte[] payload, Guid uuid, string esn, uint serverId, string mailboxVar, string mailboxGuid, string nonceVar, string nonceGuid)
        {
            byte[] nonce = read(nonceVar, nonceGuid, out uint _);
            var param = new SecMsgParam(type) { Uuid = uuid, Esn = esn, ServerId = serverId, Payload = payload, TimeStamp = (uint)Misc.DateTimeToUnixTimestamp(DateTime.UtcNow) };
            try
            {
                bool ok = WriteMailbox(mailboxVar, mailboxGuid, new SecMsg(param).GetBytes(), type.ToString());
                if (ok && nonce == null) Msg.InfoLabel(EmulatorStatus, EmulatorStatus.Text + " (" + nonceVar + " not found)");
                return ok;
            }
            catch (Exception ex)
            {
                return SendFailed(type.ToString(), ex);
            }
        }

        /// <summary>
        /// An AuthBlob for the current AuthKey, signed by the current platform key.
        /// </summary>
        public bool SendAuthBlob()
        {
            QuasaliaKey authKey = CurrentAuthKey;
            QuasaliaKey serverKey;
            using (var keys = new KeyManagement()) serverKey = keys.CurrentPlatformKey;
            if (authKey == null || serverKey == null)
            {
                Msg.ErrorLabel(EmulatorStatus, "An AuthKey and a platform key are needed for an AuthBlob.");
                Msg.Error("An AuthKey and a platform key are needed for an AuthBlob. Choose them in Key Management.");
                return false;
            }
            try
            {
                SecMsgParam p = DeviceParam(QuasaliaMessageType.AuthBlobUpdate, null, PanelServerId());
                uint now = p.TimeStamp;
                var blob = new AuthBlob
                {
                    Header = new AuthBlobStruct { PlatformId = PlatformId, ServerId = p.ServerId, CreationTime = now, ExpirationTime = now + 30 * 86400, CryptoMechanism = (uint)(authKey.KeyType == "RSA" ? 1 : 2), CapabilitiesFlags = p.Manage, ApiVersion = 0x0100 },
                    RevokedKeys = device.SecMsgRevokeList ?? new List<uint>(),
                    IPv4List = p.IPv4List,
                    IPv6List = p.IPv6List,
                    UrlList = p.UrlList,
                    AuthKeyData = authKey.PublicKey,
                };
                return WriteMailbox("AuthKeyMailbox", QuasaliaStatus2.VariableGuid, blob.GetBytes(serverKey), "AuthBlob");
            }
            catch (Exception ex)
            {
                return SendFailed("AuthBlob", ex);
            }
        }

        bool SendFailed(string what, Exception ex)
        {
            string text = "Cannot send " + what + ": " + ex.Message;
            Msg.ErrorLabel(EmulatorStatus, text);
            Msg.Error(text);
            return false;
        }

        bool WriteMailbox(string name, string guid, byte[] data, string what)
        {
            if (!VarEmu.WriteVariable(name, guid, data))
            {
                Msg.ErrorLabel(EmulatorStatus, "Cannot write " + name + ".");
                Msg.Error("Cannot write the " + name + " variable.");
                return false;
            }
            Msg.InfoLabel(EmulatorStatus, what + " written to " + name + " (" + data.Length + " bytes).");
            Log.New("{0} written to {1} ({2} bytes)\r\n", what, name, data.Length);
            UpdateMailboxes();
            OnRequestReboot?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>In Emulated mode the running emulation host takes the mailbox and boots again.</summary>
        void SubmitEmulated()
        {
            var host = VariablesEmulated ? VarEmu.WinHostGetProcess() : null;
            if (host != null) VarEmu.WinHostSubmit(host);
            UpdateCommandAndStatus();
        }
    }
}
