using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrasaNia;
using Microsoft.Win32;
using ServerEmulator2;

namespace IxmeLix
{
    /// <summary>
    /// Tools &gt; Options: the variable source, the log, the tabs shown, automatic start and
    /// reboot, the hosts file and the keys. Everything is kept with RegKey.
    /// </summary>
    public class Options : UserControl
    {
        readonly FwStatus fwStatus;
        bool loading;

        GroupBox grpVarSource = new GroupBox { Text = "UEFI Variables", Location = new Point(12, 12), Size = new Size(560, 104) };
        RadioButton rdbRealVariables = new RadioButton { Text = "Real", Location = new Point(12, 20), AutoSize = true };
        RadioButton rdbEmulatedVariables = new RadioButton { Text = "Emulated", Location = new Point(90, 20), AutoSize = true };
        Label lblVarDir = new Label { Text = "Emulated variables folder:", Location = new Point(12, 50), AutoSize = true };
        TextBox txtOptionsEmuVarDir = new TextBox { Location = new Point(12, 70), Width = 380, AutoCompleteMode = AutoCompleteMode.Suggest, AutoCompleteSource = AutoCompleteSource.CustomSource };
        Button btnOptionsVarDirBrowse = new Button { Text = "Browse...", Location = new Point(398, 68), AutoSize = true };
        Button btnOptionsVarDirRemove = new Button { Text = "Forget", Location = new Point(478, 68), AutoSize = true };
        Label label2 = new Label { Text = "Log file (empty for none):", Location = new Point(12, 126), AutoSize = true };
        TextBox txtLogFilePath = new TextBox { Location = new Point(180, 123), Width = 392 };
        CheckBox chkOptionsLogTimeUtc = new CheckBox { Text = "Log times in UTC", Location = new Point(180, 148), AutoSize = true };

        GroupBox groupBox1 = new GroupBox { Text = "Tabs", Location = new Point(12, 176), Size = new Size(276, 176) };
        CheckBox chkOptionsTestDash = new CheckBox { Text = "Test Dashboard", Location = new Point(12, 20), AutoSize = true };
        CheckBox chkOptionsWebConsole = new CheckBox { Text = "Web Console", Location = new Point(12, 45), AutoSize = true };
        CheckBox chkOptionsServerEmulator = new CheckBox { Text = "Server Emulator (Authorization)", Location = new Point(12, 70), AutoSize = true };
        CheckBox chkOptionsSysInfo = new CheckBox { Text = "System", Location = new Point(12, 95), AutoSize = true };
        CheckBox chkOptionsAgentFiles = new CheckBox { Text = "Agent Files", Location = new Point(12, 120), AutoSize = true };
        CheckBox chkOptionsOperations = new CheckBox { Text = "Operations menu", Location = new Point(12, 145), AutoSize = true };

        GroupBox groupBox3 = new GroupBox { Text = "Start after reboot", Location = new Point(296, 176), Size = new Size(276, 100) };
        RadioButton rdbAutoStartNever = new RadioButton { Text = "Never", Location = new Point(12, 20), AutoSize = true };
        RadioButton rdbAutoStartAsNeeded = new RadioButton { Text = "When a test needs it", Location = new Point(12, 45), AutoSize = true };
        RadioButton rdbAutoStartAlways = new RadioButton { Text = "Always", Location = new Point(12, 70), AutoSize = true };
        GroupBox groupBox4 = new GroupBox { Text = "Start entry for", Location = new Point(296, 282), Size = new Size(276, 70) };
        RadioButton rdbAutoStartHKCU = new RadioButton { Text = "This user", Location = new Point(12, 20), AutoSize = true };
        RadioButton rdbAutoStartHKLM = new RadioButton { Text = "All users", Location = new Point(12, 42), AutoSize = true };

        GroupBox groupBox2 = new GroupBox { Text = "Hosts file", Location = new Point(12, 358), Size = new Size(276, 76) };
        CheckBox chkOptionsHostsFile = new CheckBox { Text = "Redirect the callhome host", Location = new Point(12, 20), AutoSize = true };
        CheckBox chkOptionsAutoHosts = new CheckBox { Text = "Without asking", Location = new Point(12, 45), AutoSize = true };
        GroupBox groupBox5 = new GroupBox { Text = "Reboot and keys", Location = new Point(296, 358), Size = new Size(276, 76) };
        CheckBox chkOptionsAutoReboot = new CheckBox { Text = "Reboot without asking", Location = new Point(12, 20), AutoSize = true };
        CheckBox chkOptionsKeysProduction = new CheckBox { Text = "Production keys", Location = new Point(12, 45), AutoSize = true };
        GroupBox groupBox6 = new GroupBox { Text = "Public API", Location = new Point(12, 440), Size = new Size(276, 50) };
        ComboBox cmbPubApiVersion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 18), Width = 80 };
        Button btnOptionsClose = new Button { Text = "Close", Location = new Point(497, 460) };

        public Options(FwStatus fwStatus)
        {
            this.fwStatus = fwStatus;
            grpVarSource.Controls.AddRange(new Control[] { rdbRealVariables, rdbEmulatedVariables, lblVarDir, txtOptionsEmuVarDir, btnOptionsVarDirBrowse, btnOptionsVarDirRemove });
            groupBox1.Controls.AddRange(new Control[] { chkOptionsTestDash, chkOptionsWebConsole, chkOptionsServerEmulator, chkOptionsSysInfo, chkOptionsAgentFiles, chkOptionsOperations });
            groupBox3.Controls.AddRange(new Control[] { rdbAutoStartNever, rdbAutoStartAsNeeded, rdbAutoStartAlways });
            groupBox4.Controls.AddRange(new Control[] { rdbAutoStartHKCU, rdbAutoStartHKLM });
            groupBox2.Controls.AddRange(new Control[] { chkOptionsHostsFile, chkOptionsAutoHosts });
            groupBox5.Controls.AddRange(new Control[] { chkOptionsAutoReboot, chkOptionsKeysProduction });
            cmbPubApiVersion.Items.AddRange(new object[] { 2, 3 });
            groupBox6.Controls.Add(cmbPubApiVersion);
            Controls.AddRange(new Control[] { grpVarSource, label2, txtLogFilePath, chkOptionsLogTimeUtc, groupBox1, groupBox3, groupBox4, groupBox2, groupBox5, groupBox6, btnOptionsClose });
            AutoScroll = true;

            rdbEmulatedVariables.CheckedChanged += (s, e) => SetVariableSource();
            txtOptionsEmuVarDir.Validated += (s, e) => SetVarEmuDir(txtOptionsEmuVarDir.Text.Trim());
            btnOptionsVarDirBrowse.Click += (s, e) =>
            {
                using (var dlg = new FolderBrowserDialog { SelectedPath = VarEmu.VarEmuDir })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) SetVarEmuDir(dlg.SelectedPath);
                }
            };
            btnOptionsVarDirRemove.Click += (s, e) => { VarEmu.RemoveVarEmuDir(VarEmu.VarEmuDir); LoadRegOptions(); SetVariableSource(); };
            txtLogFilePath.Validated += (s, e) => { if (!loading) { Main.FrmMain.LogFilePath = txtLogFilePath.Text; txtLogFilePath.Text = Main.FrmMain.LogFilePath; } };
            chkOptionsLogTimeUtc.CheckedChanged += (s, e) => Save("LogTimeUtc", chkOptionsLogTimeUtc.Checked);
            chkOptionsTestDash.CheckedChanged += (s, e) => Save("DashboardEnabled", chkOptionsTestDash.Checked);
            chkOptionsWebConsole.CheckedChanged += (s, e) => Save("WebConsoleEnabled", chkOptionsWebConsole.Checked);
            chkOptionsServerEmulator.CheckedChanged += (s, e) => Save("ServerEmulatorEnabled", chkOptionsServerEmulator.Checked);
            chkOptionsSysInfo.CheckedChanged += (s, e) => Save("SysInfoEnabled", chkOptionsSysInfo.Checked);
            chkOptionsAgentFiles.CheckedChanged += (s, e) => Save("AgentFilesEnabled", chkOptionsAgentFiles.Checked);
            chkOptionsOperations.CheckedChanged += (s, e) => Save("OperationsEnabled", chkOptionsOperations.Checked);
            chkOptionsHostsFile.CheckedChanged += (s, e) => Save("OptionsHostsFile", chkOptionsHostsFile.Checked);
            chkOptionsAutoHosts.CheckedChanged += (s, e) => Save("OptionsAutoHosts", chkOptionsAutoHosts.Checked);
            chkOptionsAutoReboot.CheckedChanged += (s, e) => Save("AutoReboot", chkOptionsAutoReboot.Checked);
            chkOptionsKeysProduction.CheckedChanged += (s, e) => Save("OptionKeysProduction", chkOptionsKeysProduction.Checked);
            cmbPubApiVersion.SelectedIndexChanged += (s, e) => Save("OptionPubApiVersion", (int)cmbPubApiVersion.SelectedItem);
            foreach (var rdb in new[] { rdbAutoStartNever, rdbAutoStartAsNeeded, rdbAutoStartAlways, rdbAutoStartHKCU, rdbAutoStartHKLM })
            {
                rdb.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) SaveAutoStart(); };
            }
            btnOptionsClose.Click += (s, e) => Main.FrmMain.ShowDefaultTabs();

            LoadRegOptions();
        }

        static bool Setting(string name, bool def) => (bool)RegKey.LoadAppSetting(name, def);

        void Save(string name, object value)
        {
            if (!loading) RegKey.SaveAppSetting(name, value);
        }

        public bool ServerEmulatorEnabled => Setting("ServerEmulatorEnabled", true);
        public bool DashboardEnabled => Setting("DashboardEnabled", true);
        public bool WebConsoleEnabled => Setting("WebConsoleEnabled", true);
        public bool SysInfoEnabled => Setting("SysInfoEnabled", true);
        public bool AgentFilesEnabled => Setting("AgentFilesEnabled", true);
        public bool OptionsHostsFile => Setting("OptionsHostsFile", false);
        public bool OptionsAutoHosts => Setting("OptionsAutoHosts", false);
        public bool OptionKeysProduction => Setting("OptionKeysProduction", false);
        public int OptionPubApiVersion => (int)RegKey.LoadAppSetting("OptionPubApiVersion", 3);
        public bool AutoStartHKCU => Setting("AutoStartHKCU", true);
        public AutoStart AutoStart => (AutoStart)(int)RegKey.LoadAppSetting("AutoStart", (int)AutoStart.AsNeeded);

        public bool AutoReboot
        {
            get => Setting("AutoReboot", false);
            set { RegKey.SaveAppSetting("AutoReboot", value); chkOptionsAutoReboot.Checked = value; }
        }

        /// <summary>Shows the stored options.</summary>
        public void LoadRegOptions()
        {
            loading = true;
            bool emulated = VarEmu.VariablesEmulated;
            rdbEmulatedVariables.Checked = emulated;
            rdbRealVariables.Checked = !emulated;
            txtOptionsEmuVarDir.Text = VarEmu.VarEmuDir;
            txtOptionsEmuVarDir.AutoCompleteCustomSource.Clear();
            txtOptionsEmuVarDir.AutoCompleteCustomSource.AddRange(VarEmu.VarEmuDirList);
            txtLogFilePath.Text = (string)RegKey.LoadAppSetting("LogFilePath", "IxmeLix.log");
            chkOptionsLogTimeUtc.Checked = Setting("LogTimeUtc", false);
            chkOptionsTestDash.Checked = DashboardEnabled;
            chkOptionsWebConsole.Checked = WebConsoleEnabled;
            chkOptionsServerEmulator.Checked = ServerEmulatorEnabled;
            chkOptionsSysInfo.Checked = SysInfoEnabled;
            chkOptionsAgentFiles.Checked = AgentFilesEnabled;
            chkOptionsOperations.Checked = Setting("OperationsEnabled", true);
            chkOptionsHostsFile.Checked = OptionsHostsFile;
            chkOptionsAutoHosts.Checked = OptionsAutoHosts;
            chkOptionsAutoReboot.Checked = AutoReboot;
            chkOptionsKeysProduction.Checked = OptionKeysProduction;
            cmbPubApiVersion.SelectedItem = OptionPubApiVersion;
            rdbAutoStartNever.Checked = AutoStart == AutoStart.Never;
            rdbAutoStartAsNeeded.Checked = AutoStart == AutoStart.AsNeeded;
            rdbAutoStartAlways.Checked = AutoStart == AutoStart.Always;
            rdbAutoStartHKCU.Checked = AutoStartHKCU;
            rdbAutoStartHKLM.Checked = !AutoStartHKCU;
            txtOptionsEmuVarDir.Enabled = btnOptionsVarDirBrowse.Enabled = btnOptionsVarDirRemove.Enabled = emulated;
            loading = false;
        }

        void SetVariableSource()
        {
            if (loading) return;
            bool emulated = rdbEmulatedVariables.Checked;
            txtOptionsEmuVarDir.Enabled = btnOptionsVarDirBrowse.Enabled = btnOptionsVarDirRemove.Enabled = emulated;
            if (emulated == VarEmu.VariablesEmulated) return;
            Main.FrmMain.UefiVarsEmulated = emulated;
            fwStatus.UpdateCommandAndStatus();
        }

        void SetVarEmuDir(string dir)
        {
            if (loading || dir == VarEmu.VarEmuDir) return;
            if (!Directory.Exists(dir))
            {
                QuasaliaUtil.Msg.Error("Folder does not exist: " + dir);
                txtOptionsEmuVarDir.Text = VarEmu.VarEmuDir;
                return;
            }
            VarEmu.VarEmuDir = dir;
            LoadRegOptions();
            fwStatus.UpdateCommandAndStatus();
        }

        /// <summary>
        /// Stores the start choice; Always keeps a Run entry that starts the program at every
        /// logon, the other choices remove it.
        /// </summary>
        void SaveAutoStart()
        {
            if (loading) return;
            var mode = rdbAutoStartAlways.Checked ? AutoStart.Always : rdbAutoStartAsNeeded.Checked ? AutoStart.AsNeeded : AutoStart.Never;
            RegKey.SaveAppSetting("AutoStart", (int)mode);
            RegKey.SaveAppSetting("AutoStartHKCU", rdbAutoStartHKCU.Checked);
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                try
                {
                    using (RegistryKey run = root.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    {
                        bool wanted = mode == AutoStart.Always && (root == Registry.CurrentUser) == rdbAutoStartHKCU.Checked;
                        if (wanted) run.SetValue("IxmeLix", "\"" + Application.ExecutablePath + "\"");
                        else if (run.GetValueNames().Contains("IxmeLix")) run.DeleteValue("IxmeLix");
                    }
                }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
