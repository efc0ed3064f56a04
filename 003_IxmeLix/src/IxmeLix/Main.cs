/*
 * Hosts the main window of a Windows Forms tool that reads firmware and agent state, runs a
 * checked list of test cases and writes signed logs. The constructor builds the child controls and
 * wires their events, Main_Load shows the EULA and restores settings and tabs, and Main_Shown
 * scans the IxmeLix.Tests namespace for test cases. After scanning, Main_Shown either starts
 * device polling or resumes a test run after a reboot. Run state is kept in app settings through
 * RegKey (TestInProgress, LogInProgress, LogTempPath, CurrentTestIndex and a JSON test list), so a
 * run can span reboots: Reboot saves it and LoadRegSettings reads and clears it. Logs are signed
 * by GenTextSignature and checked by the Verify Log File handler, while two WinForms timers drive
 * device refresh and connection checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelveTor;
using CydaVan;
using QuasaliaUtil;
using DrasaNia;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerEmulator2;

namespace IxmeLix
{
    public class Main : Form
    {
        /// <summary>
        /// Raised with null sender and args on every Refresh_Click, before the per-control updates,
        /// so subscribers refresh together with the main window.
        /// </summary>
        public static event EventHandler OnMainRefresh;
        /// <summary>
        /// Raised with null sender and args as the last step of Main_Load, after settings are
        /// loaded and the default tabs are shown; it is not raised when the EULA is declined.
        /// </summary>
        public static event EventHandler OnMainLoaded;

        /// <summary>
        /// Set to the instance as the constructor's very first step, before InitializeComponent, so
        /// other code can reach the form through this static from then on.
        /// </summary>
        public static Main FrmMain;
        /// <summary>
        /// Set true in Main_Shown once tests are scanned, before a resumed run starts.
        /// </summary>
        public static bool FormInitialized;
        /// <summary>
        /// Set by Main_FormClosing together with Log.ClosingFlag and both abort flags.
        /// </summary>
        public static bool FormClosingFlag;
        readonly KeyManagement KeyManagementControl = new KeyManagement();
        /// <summary>
        /// Created in the constructor because it needs FwStatusControl; ShowDefaultTabs,
        /// UpdateHostsFile, Reboot and skipTestCase all read its settings.
        /// </summary>
        readonly Options OptionsControl;
        public ServerEmulator2.Authorization AuthorizationControl;
        readonly SecureLocalCommunication SecureLocalCommunicationControl = new SecureLocalCommunication();
        public readonly LaunchApplications LaunchApplicationsControl = new LaunchApplications();
        public FwStatus FwStatusControl;
        public SystemInfo SysInfoControl;
        public WebConsole WebConsoleControl;
        readonly AgentFiles AgentFilesControl = new AgentFiles();
        public AgentStatus AgentStatusControl;
        /// <summary>
        /// Created last in the constructor from the agent and firmware controls; every test case
        /// receives it through Initialize in ScanForTests, and its Aborted flag is what ends the
        /// RunTests loop.
        /// </summary>
        public TestEngine Engine;
        /// <summary>
        /// Seeded from NetworkInterface during construction and updated by the availability event;
        /// always mirrored into FwStatus.IsNetworkOnline.
        /// </summary>
        public bool IsNetworkOnline;
        /// <summary>
        /// Set on a user abort or on closing and cleared by Refresh_Click and btnRunTests_Click;
        /// RunTests reads it to choose its closing message.
        /// </summary>
        bool UserAborted;
        /// <summary>
        /// While true, lstTests_ItemChecked returns at once, so checks changed by code (restore,
        /// select all, moving items) neither prompt nor store the list.
        /// </summary>
        bool AutoUpateTestList;
        /// <summary>
        /// Count of checked tool-controlled tests, recomputed as a side effect of
        /// GetNumOfSelectedTests; RunTests and btnRunTests_Click use it to decide whether the
        /// network and server are needed.
        /// </summary>
        int ToolControlledTestsSelected;
        TimeSpan GuiStartTime;
        /// <summary>
        /// Name of the running test, or empty when idle; Reboot persists it, LoadRegSettings
        /// restores it, and a non-empty value at startup makes Main_Shown resume RunTests.
        /// </summary>
        string TestInProgress;
        public Log log;

        readonly string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute), false)).Title;
        readonly string copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute), false)).Copyright;
        readonly string version = Assembly.GetEntryAssembly().GetName().Version.ToString();
        /// <summary>
        /// Master list of every scanned test item; lstTests shows a filtered, possibly reordered
        /// subset of these same ListViewItem objects, rebuilt by RestoreTestList.
        /// </summary>
        readonly List<ListViewItem> defaultTestItems = new List<ListViewItem>();

        /// <summary>
        /// Signing strings indexed by the two-digit number in a signature line: GenTextSignature
        /// always uses the last entry, and verification looks up the entry the log names, so
        /// entries must only be appended or older logs stop verifying.
        /// </summary>
        readonly string[] strList = new string[1] { "<SIGNATURE_KEY>" };


        //-----------------------------------------------------------------------------
        public Main()
        {
            FrmMain = this;

            InitializeComponent();

            if (DesignMode) return;      // don't do anything else if in the visual studio designer

            GuiStartTime = DateTime.Now.ToLocalTime().TimeOfDay;

            AgentApi.GetInventory();

            SetFormLocationSize();  // if saved location points are off screen (monitor unplugged) call is ignored

            // From here on Log output goes to the txtLog box; reading LogTimeUtc also loads the
            // stored UTC setting into Log.
            Log.Destination = txtLog;
            Log.LogTimeUtc = LogTimeUtc;

            // use a temporary log file if a test is in progress or a temp log file exist (saved in Reg string LogTempPath)
            string tip = (string)RegKey.LoadAppSetting("TestInProgress", "");
            string tmpLogFile = (string)RegKey.LoadAppSetting("LogTempPath", "");
            // The constructor runs before Main_Load calls LoadRegSettings, which clears
            // TestInProgress, so this still sees the value Reboot saved and a resumed run keeps
            // appending to the same temp log.
            if (!string.IsNullOrEmpty(tip) && !string.IsNullOrEmpty(tmpLogFile) && File.Exists(tmpLogFile))
            {
                Log.FilePath = tmpLogFile;
            }
            else
            {
                // A leftover temp path without a pending test is cleared, and logging goes to the
                // configured log file instead.
                if (!string.IsNullOrEmpty(tmpLogFile)) RegKey.SaveAppSetting("LogTempPath", "");
                Log.FilePath = LogFilePath;
            }

            Text += " v" + version;

            tsStatus.Text = "";
            tsStatusAttest.Text = "";
            tsStatusAuth.Text = "";
            tsStatusEmulated.Text = "";
            QuasaliaStatus2.RegisterInfoHandler();

            KeyManagementControl.Dock = DockStyle.Fill;
            KeyManagementControl.OnClose += KeyManagementControl_OnClose;

            SecureLocalCommunicationControl.Dock = DockStyle.Fill;
            SecureLocalCommunicationControl.OnClose += SecureLocalCommunicationControl_OnClose;

            LaunchApplicationsControl.Dock = DockStyle.Fill;
            LaunchApplicationsControl.OnClose += LaunchApplicationsControl_OnClose;

            // FwStatus reads UEFI variables through the VarEmu delegate, and the AblStatus,
            // Options, Authorization, SystemInfo, WebConsole and AgentStatus controls created
            // below all share this one instance, so it has to be built first.
            FwStatusControl = new FwStatus(DrasaNia.VarEmu.ReadVariable);
            FwStatusControl.Dock = DockStyle.Fill;
            tabFwStatus.Controls.Add(FwStatusControl);
            FwStatusControl.OnRequestReboot += FwStatusControl_OnRequestReboot;
            FwStatusControl.OnUpdateVars += FwStatusControl_OnUpdate;
            FwStatusControl.ToolStripStatus = tsStatus;
            tabAblStatus.Controls.Add(new AblStatus(FwStatusControl) { Dock = DockStyle.Fill });

            OptionsControl = new Options(FwStatusControl);
            OptionsControl.Dock = DockStyle.Fill;
            tabOptions.Controls.Add(OptionsControl);

            AuthorizationControl = new ServerEmulator2.Authorization(tsStatus, FwStatusControl);
            tabAuthorization.Controls.Add(AuthorizationControl);
            AuthorizationControl.OnManageKeys += AuthorizationControl_OnManageKeys;

            SysInfoControl = new SystemInfo(FwStatusControl);
            SysInfoControl.Dock = DockStyle.Fill;
            tabSystem.Controls.Add(SysInfoControl);

            WebConsoleControl = new WebConsole(FwStatusControl);
            WebConsoleControl.Dock = DockStyle.Fill;
            tabConsole.Controls.Add(WebConsoleControl);

            // Update hosts file and connection whenever Environment is changed
            QuasaliaEnvironment.Updated += QuasaliaEnvironment_Updated;
            QuasaliaEnvUser.Updated += QuasaliaEnvUser_Updated;

            // use the security token of the selected user
            if (QuasaliaEnvironment.GetSelectedEnv() != null && QuasaliaEnvironment.GetSelectedUser() != null)
            {
                // Only when both an environment and a user are selected does the API get that
                // user's token.
                CydaVan.QuasaliaApi.SecurityToken = QuasaliaEnvironment.GetSelectedUser().Token;
            }

            // The agent files tab is added later by ShowDefaultTabs; its clean request is routed
            // to Engine.DeleteAgent.
            AgentFilesControl.CleanAgentButton = false;
            AgentFilesControl.Dock = DockStyle.Fill;
            AgentFilesControl.OnCleanFiles += AgentFilesControl_OnCleanFiles;

            // Log message box
            Msg.ErrorCallback = LogMsgBox;
            Msg.InfoCallback = LogMsgBox;
            Msg.WarningCallback = LogMsgBox;

            AgentStatusControl = new AgentStatus(FwStatusControl);
            splitContainer2.Panel1.Controls.Add(AgentStatusControl);
            AgentStatusControl.Location = new Point(3, 3);
            AgentStatusControl.OnAgentGoIdle += AgentStatusControl_OnAgentGoIdle;
            AgentStatusControl.OnAgentStartCall += AgentStatusControl_OnAgentInCall;
            AgentStatusControl.OnAgentCallFail += AgentStatusControl_OnAgentCallFail;

            // The availability event is handled by NetworkChange_NetworkAvailabilityChanged, which
            // rechecks the server connection.
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            IsNetworkOnline = NetworkInterface.GetIsNetworkAvailable();
            FwStatus.IsNetworkOnline = IsNetworkOnline;

            tsStatus.Text = "";
            // Engine must be created after AgentStatusControl and FwStatusControl; ScanForTests
            // later hands it to every test case.
            Engine = new TestEngine(AgentStatusControl, FwStatusControl, new MainTestEngineUI(this));
        }
        private void AgentStatusControl_OnAgentCallFail(object sender, EventArgs e)
        {
            // The agent control passes the error text as the sender rather than itself.
            var error = sender as string;
            Log.New("Agent call failed - {0}\r\n", error);
        }

        private void AgentStatusControl_OnAgentInCall(object sender, EventArgs e)
        {
            Log.New("Agent in a call\r\n");
        }

        private void AgentStatusControl_OnAgentGoIdle(object sender, EventArgs e)
        {
            // Here too the sender carries the call duration as a string.
            var duration = sender as string;
            Log.New("Agent call completed. Call duration = {0}\r\n", duration);
            AgentStatusControl.UpdateAgentEsn(0);
        }

        /// <summary>
        /// Raised by the agent files control; awaiting keeps the window responsive while the agent
        /// is deleted.
        /// </summary>
        private async void AgentFilesControl_OnCleanFiles(object sender, EventArgs e)
        {
            await Engine.DeleteAgent();
        }

        private void FwStatusControl_OnRequestReboot(object sender, EventArgs e)
        {
            Reboot();
        }

        private void FwStatusControl_OnUpdate(object sender, EventArgs e)
        {
            // Auth key status is refreshed after a variable update only while the server emulator
            // option is on.
            if (OptionsControl.ServerEmulatorEnabled)
            {
                AuthorizationControl.UpdateAuthKeyStatus();
            }
        }

        private void LaunchApplicationsControl_OnClose(object sender, EventArgs e)
        {
            ShowDefaultTabs();
        }


        /// <summary>
        /// Opens key management on a single tab, the same as the Settings menu entry.
        /// </summary>
        private void AuthorizationControl_OnManageKeys(object sender, EventArgs e)
        {
            keyManagementToolStripMenuItem_Click(sender, e);
        }

        private void KeyManagementControl_OnClose(object sender, EventArgs e)
        {
            ShowDefaultTabs();
        }

        private void SecureLocalCommunicationControl_OnClose(object sender, EventArgs e)
        {
            ShowDefaultTabs();
        }

        /// <summary>
        /// Rewrites the hosts file for the new environment, then starts an asynchronous connection
        /// check whose result lands in CheckConnection_Callback; in emulated mode neither happens,
        /// UpdateHostsFile checking that itself.
        /// </summary>
        public void QuasaliaEnvironment_Updated(object sender, EventArgs e)
        {
            UpdateHostsFile();

            if (!UefiVarsEmulated)
            {
                stsConnection.ForeColor = Color.Black;
                stsConnection.Text = "Connecting...";
                QuasaliaApi.CheckConnection(CheckConnection_Callback);
            }
        }

        private void QuasaliaEnvUser_Updated(object sender, EventArgs e)
        {
            FwStatusControl.EnvUserUpdated();
        }

        /// <summary>
        /// Offline goes straight to the callback with an empty result, which shows No Connection
        /// without contacting the server; online starts a real check. The agent control's Aborted
        /// flag follows the network state.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            IsNetworkOnline = e.IsAvailable;
            FwStatus.IsNetworkOnline = IsNetworkOnline;

            if (!IsNetworkOnline) CheckConnection_Callback("");
            else QuasaliaApi.CheckConnection(CheckConnection_Callback);

            if (AgentStatusControl != null) AgentStatusControl.Aborted = !IsNetworkOnline;
        }

        /// <summary>
        /// Rewrites the Windows hosts file so the search host resolves to the selected
        /// environment's server. It returns early for emulated variables, with the hosts option off
        /// or when offline. Without the auto option, CheckHostsFile asks the user first, and true
        /// means leave the file alone. Non-comment lines naming the search host are dropped; for an
        /// internal environment one line mapping the resolved IP is appended, while production
        /// keeps only the removal.
        /// </summary>
        private void UpdateHostsFile()
        {
            if (UefiVarsEmulated) return;
            if (!OptionsControl.OptionsHostsFile) return;
            if (!IsNetworkOnline) return;

            if (!OptionsControl.OptionsAutoHosts && CheckHostsFile()) return;

            QuasaliaEnvironment env = QuasaliaEnvironment.GetSelectedEnv();

            string fn = @"c:\windows\system32\drivers\etc\hosts";
            string[] hlines = File.ReadAllLines(fn);
            string newTxt = "";
            foreach (string s in hlines)
            {
                // Comment lines are kept even if they mention the host; the host match on other
                // lines is case-insensitive.
                if (s.Trim().StartsWith("#") || !s.ToLower().Contains("search.callhome.example")) newTxt += s + "\r\n";
            }
            string MsgTxt;
            if (!string.IsNullOrEmpty(env.Prefix) && !string.IsNullOrEmpty(env.CtSrvHost))
            {
                // The address is resolved from the prefix plus -f5, so an unresolvable name ends
                // the update and leaves the file untouched.
                var ctIp = GetCtSrvIp(env.Prefix);

                if (string.IsNullOrWhiteSpace(ctIp))
                {
                    Log.New("Environment IP address cannot be detected.");
                    return;
                }

                // The IP is padded to 20 columns, and the trailing comment records which
                // environment wrote the line.
                newTxt += ctIp.PadRight(20) + "search.callhome.example        # " + env.Prefix + "-f5";
                MsgTxt = "Windows hosts file is updated to redirect to " + ctIp;
            }
            else
            {
                MsgTxt = "Windows hosts file is updated for Production";
            }
            
            // The file is written only when the text changed, so repeated environment updates
            // neither touch it nor log a message.
            if (newTxt == File.ReadAllText(fn)) return;
            File.WriteAllText(fn, newTxt);
            Log.New(MsgTxt);
        }

        /// <summary>
        /// Every read also updates the Emulated/Real status label and hides the agent installers
        /// menu in emulated mode, so even the getter touches UI controls and belongs on the UI
        /// thread.
        /// </summary>
        public bool UefiVarsEmulated
        {
            get
            {
                bool uefiVarsEmulated = VarEmu.VariablesEmulated;
                if (uefiVarsEmulated) tsStatusEmulated.Text = "Emulated";
                else tsStatusEmulated.Text = "Real";
                agentInstallersToolStripMenuItem.Visible = !uefiVarsEmulated;
                return uefiVarsEmulated;
            }
            set
            {
                VarEmu.VariablesEmulated = value;
                if (value) tsStatusEmulated.Text = "Emulated";
                else tsStatusEmulated.Text = "Real";
                agentInstallersToolStripMenuItem.Visible = !value;
            }
        }

        /// <summary>
        /// The getter returns the stored value, whose default is the bare name IxmeLix.log. The
        /// setter maps blank input to an empty string, an inaccessible path to the default name,
        /// and roots a relative name at the executable's folder, e.g. run.log becomes run.log
        /// inside that folder, before saving it and pointing Log at it.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                string fn = (string)RegKey.LoadAppSetting("LogFilePath", "IxmeLix.log");
                return fn;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value)) value = "";
                else if (!Log.IsLogFileAccessible(value)) value = "IxmeLix.log";
                if (!Path.IsPathRooted(value) && !string.IsNullOrEmpty(value))
                {
                    value = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), value);
                }
                RegKey.SaveAppSetting("LogFilePath", value);
                Log.FilePath = value;
            }
        }
        /// <summary>
        /// Reading this property also pushes the stored setting into Log.LogTimeUtc, so each read
        /// resyncs the logger.
        /// </summary>
        public bool LogTimeUtc
        {
            get
            {
                Log.LogTimeUtc = (bool)RegKey.LoadAppSetting("LogTimeUtc", false);
                return Log.LogTimeUtc;
            }
        }
        /// <summary>
        /// Both accessors mirror the path into the installers tab's text box.
        /// </summary>
        public string AgentInstallerPath
        {
            get
            {
                string s = (string)RegKey.LoadAppSetting("AgentInstallerPath", "");
                txtAgentInstallerPath.Text = s;
                return s;
            }
            set
            {
                RegKey.SaveAppSetting("AgentInstallerPath", value);
                txtAgentInstallerPath.Text = value;
            }
        }

        /// <summary>
        /// Index in lstTests of the test being run, persisted so RunTests resumes at that test
        /// after a reboot; reset to 0 when a run ends, is aborted or starts afresh.
        /// </summary>
        int CurrentTestIndex
        {
            get { return (int)RegKey.LoadAppSetting("CurrentTestIndex", 0); }
            set { RegKey.SaveAppSetting("CurrentTestIndex", value); }
        }

        /// <summary>
        /// Emulated and real modes keep separate stored test lists, so switching modes swaps the
        /// list RestoreTestList sees.
        /// </summary>
        string JsonTests
        {
            get
            {
                if (UefiVarsEmulated) return (string)RegKey.LoadAppSetting("JsonTestsEmu", "");
                return (string)RegKey.LoadAppSetting("JsonTests", "");
            }
            set
            {
                if (UefiVarsEmulated) RegKey.SaveAppSetting("JsonTestsEmu", value);
                else RegKey.SaveAppSetting("JsonTests", value);
            }
        }

        /// <summary>
        /// Tab name reselected by ShowDefaultTabs; saved on every tab change.
        /// </summary>
        string LastTabName
        {
            get { return (string)RegKey.LoadAppSetting("LastTabName", "tabDashboard"); }
            set { RegKey.SaveAppSetting("LastTabName", value); }
        }
        /// <summary>
        /// Called on each tmrRefresh tick. Mailboxes are read only while the firmware control is
        /// visible or the agent is in a call. Emulated mode refreshes variables only; real mode
        /// polls the service, agent files and, unless InstallAgent is running, agent status with
        /// the progress bar.
        /// </summary>
        void DeviceStateRefresh()
        {
            if (FwStatusControl.Visible || AgentStatusControl.InCall) FwStatusControl.UpdateMailboxes();

            if (UefiVarsEmulated)
            {
                FwStatusControl.UpdateUefiCompliant();
                FwStatusControl.UpdateVars();
            }
            else
            {
                AgentStatusControl.UpdateServiceStatus();

                AgentFilesControl.PollFiles();

                if (!AgentInstallInProgress) AgentStatusControl.UpdateAgentStatus(progBar);
            }
        }

        /// <summary>
        /// Restarts Windows so a pending change takes effect and the run can resume. With auto
        /// reboot off, or after too many reboots in one test, the user is asked. On yes,
        /// TestInProgress and the log text are saved for LoadRegSettings, RunOnce is armed if auto
        /// start is As Needed, shutdown.exe restarts in one second and the app exits. On no, the
        /// run is marked aborted by the user and the refresh timer is restored.
        /// </summary>
        public void Reboot()
        {
            // don't attempt to reboot while Abort is pending
            if (Engine.Aborted) return;

            // don't attempt to reboot on emulated UEFI variables
            if (VarEmu.VariablesEmulated) return;

            // The timer state is kept so a canceled reboot puts it back as it was.
            bool timerState = tmrRefresh.Enabled;
            tmrRefresh.Stop();

            // RunTests resets this to 0 after every test, so the count is per test; the sixth
            // reboot within one test (6 > 5) turns off auto reboot and forces the prompt.
            Engine.RebootCount++;
            if (TestInProgress != "" && Engine.RebootCount > 5) OptionsControl.AutoReboot = false;

            Log.New("Rebooting... ");
            DialogResult dr = DialogResult.Cancel;
            if (!OptionsControl.AutoReboot)
            {
                dr = MessageBox.Show("Reboot is required for changes to take effect.\nDo you want to reboot now?", "Reboot Confirmation", MessageBoxButtons.YesNo);
            }

            if (OptionsControl.AutoReboot || dr == DialogResult.Yes)
            {
                Log.Add("\r\n\r\n");

                RegKey.SaveAppSetting("TestInProgress", TestInProgress);
                RegKey.SaveAppSetting("LogInProgress", txtLog.Text);

                if (OptionsControl.AutoStart == AutoStart.AsNeeded) RegKey.ArmRunOnce(OptionsControl.AutoStartHKCU);

                Process.Start("shutdown.exe", "-r -t 1");
                Application.Exit();
            }
            else
            {
                Log.Add("canceled\r\n");
                Engine.Aborted = true;
                UserAborted = true;
                Engine.RebootCount = 0;
                tmrRefresh.Enabled = timerState;
            }
        }

        /// <summary>
        /// Returns null for production (empty prefix); otherwise resolves prefix plus -f5, e.g.
        /// prefix qa gives the host qa-f5.
        /// </summary>
        public string GetCtSrvIp(string envPrefix)
        {
            // for production environment return null
            if (envPrefix == "") return null;

            // get ip address from hosts
            return GetHostIp(envPrefix + "-f5");
        }

        /// <summary>
        /// Returns the first address DNS gives for the host, or null. Lookup failures, including an
        /// empty address list, are caught, logged and turned into null.
        /// </summary>
        public string GetHostIp(string host)
        {
            try
            {
                IPHostEntry ipEntry = Dns.GetHostEntry(host);
                if (ipEntry == null) return null;
                return ipEntry.AddressList[0].ToString();
            }
            catch (Exception e)
            {
                Log.New("GetHostIp: exception = {0}\r\n", e.Message);
            }
            return null;
        }

        /// <summary>
        /// Declining the EULA closes the form before any settings are loaded. Acceptance is stored
        /// as the string form of true and compared as a string.
        /// </summary>
        void Main_Load(object sender, EventArgs e)
        {
            object eulaIsAccepted = RegKey.LoadAppSetting("EulaIsAccepted", false.ToString());
            if (eulaIsAccepted == null || !eulaIsAccepted.Equals(true.ToString()))
            {
                using (var eulaDialog = new frmEULA())
                {
                    eulaDialog.StartPosition = FormStartPosition.CenterParent;
                    var dialogResult = eulaDialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK) RegKey.SaveAppSetting("EulaIsAccepted", true.ToString());
                    else
                    {
                        Close();
                        return;
                    }
                }
            }

            // Settings must be loaded before ShowDefaultTabs below, which reads the options; the
            // splitter handler is called once to lay out the dashboard buttons.
            LoadRegSettings();
            splitContainer1_SplitterMoved(null, null);

            // The browser emulation key is per executable name, so it applies only while the
            // program runs as IxmeLix.exe.
            RegKey.GetValueOrSetDefault("HKCU", "SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", "IxmeLix.exe", 11001);

            string localTime;
            string zone;
            if (LogTimeUtc)
            {
                localTime = DateTime.Now.ToUniversalTime().ToShortDateString();
                zone = "UTC Time";
            }
            else
            {
                localTime = DateTime.Now.ToLocalTime().ToShortDateString();
                zone = TimeZoneInfo.Local.DisplayName;
            }
            string dash = "- ";
            // {3} is the version, so the line reads "*** IxmeLix v<version> - <date> <zone> ***".
            Log.New("*** IxmeLix v{3} {0}{1} {2} ***\r\n", dash, localTime, zone, version);
            ShowDefaultTabs();

            OnMainLoaded?.Invoke(null, null);
        }

        /// <summary>
        /// Synchronous connection test used before a run; emulated mode always counts as connected
        /// and blanks the label.
        /// </summary>
        private bool CheckConnection()
        {
            if (UefiVarsEmulated)
            {
                stsConnection.Text = "";
                return true;
            }

            if (QuasaliaApi.CheckConnection())
            {
                stsConnection.ForeColor = Color.Green;
                stsConnection.Text = "Connected";
                return true;
            }

            stsConnection.ForeColor = Color.Red;
            stsConnection.Text = "No Connection";
            return false;
        }

        /// <summary>
        /// Runs once the window is visible: gets UEFI privilege, refreshes, starts the 60-second
        /// connection timer and scans tests. Only with no pending test does it start the refresh
        /// timer and update the hosts file; otherwise it logs the reboot count and resumes
        /// RunTests, which starts the timer itself.
        /// </summary>
        private async void Main_Shown(object sender, EventArgs e)
        {
            // Without the privilege the UEFI support check is skipped and UefiCompliant keeps its
            // current value.
            if (!DrasaNia.Uefi.SetAccessPrivilege()) Msg.Error("Could not set privilege to access UEFI Variables. Please run as Administrator.", "Error", MessageBoxButtons.OK);
            else FwStatusControl.UefiCompliant = DrasaNia.Uefi.CheckUefiSupported();

            await Refresh_Click();

            if (!UefiVarsEmulated)
                QuasaliaApi.CheckConnection(CheckConnection_Callback);

            tmrCheckConnection.Start();

            // Read list of test cases from the testcase directory.
            // Use reflection (!) to get an instance of each class derived from ITestCase
            ScanForTests();

            FormInitialized = true;

            if (string.IsNullOrEmpty(TestInProgress))
            {
                tmrRefresh.Start();
                UpdateHostsFile();
            }
            else
            {
                Engine.testResumeTime = Log.New("Continuing after reboot {0}\r\n", Engine.RebootCount);
                RunTests();
            }
        }

        /// <summary>
        /// Every type in the IxmeLix.Tests namespace is instantiated, so each needs a public
        /// parameterless constructor. Only ITestCase implementations derived from TestCaseTemplate
        /// are listed.
        /// </summary>
        public void ScanForTests()
        {
            // Matching is ordinal on the exact namespace, so types in sub-namespaces of
            // IxmeLix.Tests are not picked up.
            var allTypes = from t in Assembly.GetExecutingAssembly().GetTypes()
                           where string.Equals(t.Namespace, "IxmeLix.Tests", StringComparison.Ordinal)
                           select t;

            Type[] testCaseTypes = allTypes.ToArray();

            // Index 0 of the category combo is always All, which skipTestCase treats as no filter.
            defaultTestItems.Clear();
            cmbTestCategories.Items.Clear();
            cmbTestCategories.Items.Add("All");
            cmbTestCategories.Text = "Test Case Categories";

            foreach (Type tct in testCaseTypes)
            {
                // Types that are not TestCaseTemplate-based ITestCase implementations are still
                // created but then dropped.
                object o = Activator.CreateInstance(tct);
                var tc = o as ITestCase;
                if (tc != null && tc is TestCaseTemplate)
                {
                    tc.Initialize(Engine);

                    ListViewItem li = new ListViewItem(tc.GetName());
                    li.SubItems.Add(tc.GetDescription());
                    li.Tag = tc;
                    defaultTestItems.Add(li);

                    TestCaseTemplate template = tc as TestCaseTemplate;
                    // Categories are added in scan order, each once.
                    if (!cmbTestCategories.Items.Contains(template.Category))
                    {
                        cmbTestCategories.Items.Add(template.Category);
                    }
                }
            }

            // Restoring the saved category and mode by text fires their SelectedIndexChanged
            // handlers, which rebuild the list; the final RestoreTestList call covers the case
            // where nothing matched.
            var category = (string)RegKey.LoadAppSetting("TestCategory", "");
            foreach (var x in cmbTestCategories.Items)
            {
                if ((string)x == category)
                {
                    cmbTestCategories.SelectedItem = x;
                    break;
                }
            }

            var ctrlMode = (string)RegKey.LoadAppSetting("TestControlMode", "");
            foreach (var x in cmbTestControlModes.Items)
            {
                if ((string)x == ctrlMode)
                {
                    cmbTestControlModes.SelectedItem = x;
                    break;
                }
            }

            // restore list of test cases (checked test cases are the ones to be performed)
            RestoreTestList(defaultTestItems);
        }

        /// <summary>
        /// Opens the token page in the default browser through the login button's handler.
        /// </summary>
        public void StartLogin()
        {
            btnLogin_Click(null, null);
        }

        /// <summary>
        /// Each saved run value is read and then cleared at once, so a later start resumes only if
        /// Reboot saves them again. The saved log text goes back into txtLog, and DoEvents lets it
        /// paint before loading continues.
        /// </summary>
        public void LoadRegSettings()
        {
            OptionsControl.LoadRegOptions();

            TestInProgress = (string)RegKey.LoadAppSetting("TestInProgress", "");
            RegKey.SaveAppSetting("TestInProgress", "");
            txtLog.AppendText((string)RegKey.LoadAppSetting("LogInProgress", ""));
            RegKey.SaveAppSetting("LogInProgress", "");

            Application.DoEvents();
        }

        /// <summary>
        /// Compares the selected environment's name exactly.
        /// </summary>
        private bool IsProductionEnv()
        {
            if (QuasaliaEnvironment.GetSelectedEnv().Name == "Production") return true;
            return false;
        }

        /// <summary>
        /// Counts checked items in lstTests and, as side effects, recomputes
        /// ToolControlledTestsSelected and enables the Run button only when the count is above
        /// zero.
        /// </summary>
        private int GetNumOfSelectedTests()
        {
            int count = 0;
            ToolControlledTestsSelected = 0;
            foreach (ListViewItem li in lstTests.Items)
            {
                if (li != null && li.Checked)
                {
                    count++;
                    if ((li.Tag as TestCaseTemplate).IsToolControlled) ToolControlledTestsSelected++;
                }
            }

            // disable runTests button if there is no tests selected
            if (count > 0) btnRunTests.Enabled = true;
            else btnRunTests.Enabled = false;
            return count;
        }

        /// <summary>
        /// Removing a tab keeps the TabPage and its controls, so ShowTab can add it again later.
        /// </summary>
        public void HideTab(TabPage tab)
        {
            if (!tabControl.TabPages.Contains(tab)) return;
            tabControl.TabPages.Remove(tab);
        }
        public void ShowTab(TabPage tab)
        {
            ShowTab(tab, null);
        }
        /// <summary>
        /// A tab already shown is only selected. Otherwise it is appended, so call order sets tab
        /// order; the control is added once, and focusing it is posted through BeginInvoke to run
        /// after the current message handling.
        /// </summary>
        public void ShowTab(TabPage tab, Control control)
        {
            if (tabControl.TabPages.Contains(tab))
            {
                tab.Select();
                return;
            }

            tabControl.TabPages.Add(tab);
            // without the following line, some UI controls would not appear in the GUI after the first time
            tab.Select();

            if (control == null) return;
            if (!tab.Controls.Contains(control)) tab.Controls.Add(control);
            BeginInvoke((Action)(() => {
                control?.Select();
            }));
        }

        /// <summary>
        /// Clears every tab and shows only this one, with redraw suspended so the swap doesn't
        /// flicker; ShowDefaultTabs brings the normal set back.
        /// </summary>
        public void ShowSingleTab(TabPage tab)
        {
            SuspendDrawing(this);
            tabControl.SelectedTab = null;
            tabControl.TabPages.Clear();
            ShowTab(tab);
            ResumeDrawing(this);
        }
        public void ShowSingleTab(TabPage tab, Control control)
        {
            SuspendDrawing(this);
            tabControl.SelectedTab = null;
            tabControl.TabPages.Clear();
            ShowTab(tab, control);
            ResumeDrawing(this);
        }

        /// <summary>
        /// Win32 message that turns a window's redrawing off (false) or on (true).
        /// </summary>
        const int WM_SETREDRAW = 0x000B;
        /// <summary>
        /// Each call must be paired with ResumeDrawing, or the form stops repainting.
        /// </summary>
        public static void SuspendDrawing(Control parent)
        {
            NativeMethods.SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        /// <summary>
        /// Re-enabling redraw doesn't repaint by itself, so Refresh forces a full redraw.
        /// </summary>
        public static void ResumeDrawing(Control parent)
        {
            NativeMethods.SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            parent.Refresh();
        }

        /// <summary>
        /// Rebuilds the normal tab set from the options in a fixed order: firmware and bootloader
        /// tabs always appear, authorization only with the server emulator on and production keys
        /// off, and system and agent files only on real variables. The last selected tab is
        /// reselected if it is among them.
        /// </summary>
        public void ShowDefaultTabs()
        {
            SuspendDrawing(this);
            tabControl.SelectedTab = null;
            tabControl.TabPages.Clear();
            if (OptionsControl.DashboardEnabled) ShowTab(tabDashboard);
            if (OptionsControl.WebConsoleEnabled) ShowTab(tabConsole);
            ShowTab(tabFwStatus);
            ShowTab(tabAblStatus);
            if (OptionsControl.ServerEmulatorEnabled && !OptionsControl.OptionKeysProduction) ShowTab(tabAuthorization);
            var x = OptionsControl.OptionPubApiVersion;
            if (OptionsControl.SysInfoEnabled && !UefiVarsEmulated) ShowTab(tabSystem);
            if (OptionsControl.AgentFilesEnabled && !UefiVarsEmulated) ShowTab(tabAgentFiles, AgentFilesControl);
            if (tabControl.TabPages.ContainsKey(LastTabName)) tabControl.SelectedTab = tabControl.TabPages[LastTabName];
            ResumeDrawing(this);
        }

        void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var aboutBox = new frmAboutBox())
            {
                aboutBox.ShowDialog(this);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Opens the token page through the shell, so the default browser handles it.
            Process.Start("https://cc.fabrikam.example/api/tokens");
        }

        /// <summary>
        /// Clears both abort flags, so a refresh also ends an aborted state. Inventory and the web
        /// console refresh only on real variables, and ESN and system info only on real variables
        /// with no test in progress; in emulated mode the agent's ESN is copied from the firmware
        /// control. The 100 ms delay keeps the wait cursor up briefly.
        /// </summary>
        async Task Refresh_Click()
        {
            Cursor.Current = Cursors.WaitCursor;

            UserAborted = false;
            Engine.Aborted = false;

            if (!UefiVarsEmulated)
            {
                AgentApi.GetInventory();
            }

            OnMainRefresh?.Invoke(null, null);

            if (string.IsNullOrEmpty(TestInProgress) && !UefiVarsEmulated)
            {
                AgentStatusControl.UpdateAgentEsn();
                SysInfoControl.UpdateAll();
            }

            FwStatusControl.RefreshAction();

            if (UefiVarsEmulated) AgentStatusControl.DeviceEsn = FwStatusControl.DeviceESN;

            if (!UefiVarsEmulated)
            {
                WebConsoleControl.RefreshAction();
            }

            await Task.Delay(100);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The timer is stopped while the error box is up so further ticks don't stack dialogs,
        /// then restarted once it closes.
        /// </summary>
        void tmrRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                DeviceStateRefresh();
            }
            catch (Exception ex)
            {
                tmrRefresh.Stop();
                Msg.Error("Exception in DeviceStateRefresh:\n" + ex.ToString(), "Error", MessageBoxButtons.OK);
                tmrRefresh.Start();
            }
        }

        /// <summary>
        /// Places the dashboard buttons 55 px above the bottom of splitContainer2's lower panel and
        /// fits the list above them. With the designer sizes (540 high, splitter at 100, default 4
        /// px splitter) that panel is 436 px, so the buttons go to 381 and the list becomes 351 px
        /// tall. Also stores the outer splitter distance.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            RegKey.SaveAppSetting("SplitterDistance", splitContainer1.SplitterDistance);

            btnSelectAll.Top = splitContainer2.Panel2.Height - 55;
            btnAbort.Top = btnSelectAll.Top;
            btnRunTests.Top = btnSelectAll.Top;
            btnLoadDefaults.Top = btnSelectAll.Top;
            chkLog.Top = btnSelectAll.Top + 5;

            cmbTestCategories.Top = btnSelectAll.Top + 1;
            cmbTestControlModes.Top = btnSelectAll.Top + 1;

            lstTests.Height = btnSelectAll.Top - 30;
        }

        /// <summary>
        /// Public so F5 through Main_KeyUp and other callers can trigger it.
        /// </summary>
        public async void btnRefresh_Click(object sender, EventArgs e)
        {
            await Refresh_Click();
        }

        void CloseApp_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Clears the status text, refreshes the control on the newly selected tab and saves its
        /// name for ShowDefaultTabs; with no tab selected, as while tabs are cleared, nothing is
        /// saved.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsStatus.Text = "";
            if (tabControl.SelectedTab == null) return;

            switch (tabControl.SelectedTab.Name)
            {
                case "tabFwStatus":
                    FwStatusControl.UpdateCommandAndStatus();
                    break;
                case "tabConsole":
                    WebConsoleControl.OnThisTabSelect();
                    break;
                case "tabSystem":
                    SysInfoControl.UpdateAll();
                    break;
                case "tabDashboard":
                    break;
            }

            LastTabName = tabControl.SelectedTab.Name;
        }

        /// <summary>
        /// Only sets flags and clears the saved run state: the running test sees Engine.Aborted,
        /// RunTests stops after it, and a later start won't resume.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            Engine.Aborted = true;
            UserAborted = true;
            TestInProgress = "";
            RegKey.SaveAppSetting("TestInProgress", TestInProgress);
            CurrentTestIndex = 0;
            Engine.RebootCount = 0;
        }

        /// <summary>
        /// Shows the installers tab alone, then checks the saved installer path;
        /// AgentInstRefreshAction acts only while that tab is selected, so the order matters.
        /// </summary>
        private void agentInstallersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSingleTab(tabInstallers);
            AgentInstRefreshAction();
        }
        private void btnInstallersClose_Click(object sender, EventArgs e)
        {
            ShowDefaultTabs();
        }

        /// <summary>
        /// Public so AuthorizationControl's manage-keys event can reuse it.
        /// </summary>
        public void keyManagementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSingleTab(tabKeyManagement, KeyManagementControl);
        }

        private void launchApplicationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSingleTab(tabLaunchApplications, LaunchApplicationsControl);
        }

        /// <summary>
        /// Connection checks may report from another thread, so the call is re-sent to the UI
        /// thread with Invoke before touching the label. An empty result means failure, and a
        /// non-empty one shows Connected only when it contains HTML.
        /// </summary>
        private void CheckConnection_Callback(string result)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(CheckConnection_Callback), new object[] { result });
            }
            else
            {
                // result not empty means success
                if (!string.IsNullOrEmpty(result))
                {
                    if (result.IndexOf("HTML", StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        stsConnection.ForeColor = Color.Green;
                        stsConnection.Text = "Connected";
                    }
                    else
                    {
                        stsConnection.ForeColor = Color.Red;
                        stsConnection.Text = "No Connection";
                    }
                }
                else
                {
                    stsConnection.ForeColor = Color.Red;
                    stsConnection.Text = "No Connection";
                }
            }
        }

        /// <summary>
        /// Every 60 s: emulated mode just blanks the connection label, real mode starts an
        /// asynchronous check.
        /// </summary>
        private void tmrCheckConnection_Tick(object sender, EventArgs e)
        {
            if (UefiVarsEmulated)
            {
                stsConnection.Text = "";
                return;
            }

            QuasaliaApi.CheckConnection(CheckConnection_Callback);
        }

        /// <summary>
        /// Target of the Msg error, info and warning callbacks, so message box texts also land in
        /// the log.
        /// </summary>
        public void LogMsgBox(string text)
        {
            Log.New(text + Environment.NewLine);
        }

        /// <summary>
        /// Saves the log box text with a signature line appended. A trailing line break is added
        /// first so the signature sits on its own line, as verification expects.
        /// </summary>
        private void saveLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgSaveLog.InitialDirectory = Environment.CurrentDirectory;
            if (dlgSaveLog.ShowDialog() == DialogResult.OK)
            {
                string txt = txtLog.Text;
                if (!txt.EndsWith("\r\n")) txt = txt + "\r\n";
                txt = txt + GenTextSignature(txt) + "\r\n";
                File.WriteAllText(dlgSaveLog.FileName, txt);
            }
        }

        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            txtLog.Text = "";
        }

        /// <summary>
        /// Checking a server-controlled test while the production environment and the General
        /// platform id are active asks for confirmation: cancel unchecks it, OK colors it red.
        /// Every user change recounts the selection and stores the list.
        /// </summary>
        private void lstTests_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (AutoUpateTestList) return;

            ListViewItem li = e.Item;
            if (li.Checked)
            {
                if (!(li.Tag is TestCaseTemplate tc)) return;
                if (!tc.IsToolControlled && IsProductionEnv() && FwStatusControl.PlatformId == (uint)PlatformId.General)
                {
                    DialogResult result = Msg.Warning("Production environment does not support test key 00000001.\r\nAre you sure you want to run this test?", "Warning",
                        MessageBoxButtons.OKCancel);
                    if (result != DialogResult.OK)
                    {
                        li.Checked = false;
                        li.ForeColor = Color.Black;
                    }
                    else
                    {
                        li.ForeColor = Color.Red;
                    }
                }
            }
            else
            {
                li.ForeColor = Color.Black;
            }

            GetNumOfSelectedTests();
            StoreTestList();
        }

        /// <summary>
        /// Saves location and size after a user move or resize; skipped while the form is hidden.
        /// </summary>
        private void Main_ResizeEnd(object sender, EventArgs e)
        {
            if (!Visible) return;
            Point location = Location;
            RegKey.SaveAppSetting("FormLocX", location.X);
            RegKey.SaveAppSetting("FormLocY", location.Y);

            Size sz = Size;
            RegKey.SaveAppSetting("FormWidth", sz.Width);
            RegKey.SaveAppSetting("FormHeight", sz.Height);
        }

        /// <summary>
        /// The saved location is applied only if a point 100 px right of and below it lies on some
        /// screen, and the saved size only if it exceeds 100 x 50; the splitter defaults to a fifth
        /// of the height.
        /// </summary>
        void SetFormLocationSize()
        {
            var loc = new Point()
            {
                X = (int)RegKey.LoadAppSetting("FormLocX", 0),
                Y = (int)RegKey.LoadAppSetting("FormLocY", 0)
            };

            foreach (Screen s in Screen.AllScreens)
            {
                Rectangle r = s.Bounds;
                if (r.Contains(loc.X + 100, loc.Y + 100)) Location = loc;           // assert that at least 100x100 box is visible
            }

            var sz = new Size
            {
                Width = (int)RegKey.LoadAppSetting("FormWidth", Width),
                Height = (int)RegKey.LoadAppSetting("FormHeight", Height)
            };

            // ignore intialized sizes
            if (sz.Width > 100 && sz.Height > 50) Size = sz;

            var splitterDistance = (int)RegKey.LoadAppSetting("SplitterDistance", sz.Height / 5);
            splitContainer1.SplitterDistance = splitterDistance;
        }

        /// <summary>
        /// KeyPreview is on, so F5 reaches this handler from any child control.
        /// </summary>
        private void Main_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                btnRefresh_Click(sender, e);
            }
        }

        private async void installAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await InstallAgent();
        }

        /// <summary>
        /// An earlier abort would leave Engine.Aborted set, so it is cleared before the forced
        /// call.
        /// </summary>
        private void forceACallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Engine.Aborted = false;
            Engine.ForceAgentCall();
        }

        /// <summary>
        /// The abort flag is cleared before the question, so it is cleared even when the user
        /// answers no.
        /// </summary>
        private async void cleanAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Engine.Aborted = false;
            if (Msg.Info("Are you sure you want to delete all agent components?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                await Engine.DeleteAgent();
            }
        }

        /// <summary>
        /// Returns true to leave the hosts file as it is and false to have UpdateHostsFile rewrite
        /// it. The address on the last non-comment line naming the search host is compared with the
        /// environment's resolved address, and on any mismatch the user decides; a line whose text
        /// before the host name trims to the resolved IP returns true without asking.
        /// </summary>
        bool CheckHostsFile()
        {
            QuasaliaEnvironment env = QuasaliaEnvironment.GetSelectedEnv();
            var ctIp = GetCtSrvIp(env.Prefix);

            string hostsFile = @"c:\windows\system32\drivers\etc\hosts";
            string[] hlines = File.ReadAllLines(hostsFile);

            string hostsIp = "";
            foreach (string s in hlines)
            {
                var t = s.ToLower().Trim();
                if (t.StartsWith("#")) continue;
                int searchPos = t.IndexOf("search.callhome.example");
                if (searchPos >= 0) hostsIp = t.Substring(0, searchPos).Trim();
            }
            if (env.Prefix == "")
            {
                if (string.IsNullOrEmpty(hostsIp)) return true;
                if (Msg.Info("Production is selected, but hosts file redirects to another environment.\r\n"
                    + "Do you want to correct the hosts file?", "Information", MessageBoxButtons.YesNo) == DialogResult.Yes) return false;
                return true;
            }

            if (string.IsNullOrEmpty(hostsIp))
            {
                if (Msg.Info("Internal environment is selected, but hosts file lacks redirection.\r\n"
                    + "Do you want to correct the hosts file?", "Information", MessageBoxButtons.YesNo) == DialogResult.Yes) return false;
                return true;
            }

            if (ctIp == hostsIp) return true;
            if (Msg.Info("Internal environment is selected, but hosts file redirects to a wrong address.\r\n"
                + "Do you want to correct the hosts file?", "Information", MessageBoxButtons.YesNo) == DialogResult.Yes) return false;
            return true;
        }

        /// <summary>
        /// Looks up the device by the agent's ESN, logs its current status, sends the unenroll
        /// request, then polls up to 50 times, 200 ms apart, until the status comes back null or
        /// the engine is aborted. DoEvents keeps the window responsive between the blocking sleeps.
        /// </summary>
        private async void requestUnenrollToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.New("Request Unenroll\r\n");
            Log.Indent++;
            string contents = await WebConsoleControl.FindDeviceByEsn(AgentStatusControl.DeviceEsn, false);
            if (contents == null)
            {
                Log.New("Request Failed\r\n");
                Log.Indent--;
                return;
            }
            JObject obj = JsonConvert.DeserializeObject<JObject>(contents);
            var di = Engine.GetDeviceInfo(obj);
            string curAgentStatus = di.AgentStatus ?? "[null]";
            string deviceId = di.DeviceUid ?? "[null]";
            Log.New("Agent status in DB is {0} for device Id {1}\r\n", curAgentStatus, deviceId);

            Log.New("Sending Unenroll request... ");
            string error = QuasaliaApi.DeviceUnenroll_Token(deviceId);
            if (string.IsNullOrEmpty(error))
            {
                Log.Add(" Request failed\r\n");
                if (QuasaliaApi.LastException != null) Log.New("{0}", QuasaliaApi.LastException.Message + "\r\n");
                Log.Indent--;
                return;
            }
            Log.Add(" Completed\r\n");

            Log.New("Waiting for request to propagate and update agent status...");
            for (int i = 0; i < 50; i++)
            {
                if (Engine.Aborted) break;
                Application.DoEvents();
                Thread.Sleep(200);
                Log.Add(".");

                contents = await WebConsoleControl.FindDeviceByEsn(AgentStatusControl.DeviceEsn, true);
                obj = JsonConvert.DeserializeObject<JObject>(contents);
                curAgentStatus = Engine.GetDeviceInfo(obj).AgentStatus;
                if (curAgentStatus == null)
                {
                    curAgentStatus = "[null]";
                    break;
                }
            }
            Log.New("New agent status in DB is {0}\r\n", curAgentStatus);
            Log.Indent--;
        }

        /// <summary>
        /// Warns about and clears a saved installer path whose file no longer exists; an empty path
        /// is accepted as it is.
        /// </summary>
        void AgentInstRefreshAction()
        {
            if (tabControl.SelectedTab != tabInstallers) return;
            if (!string.IsNullOrWhiteSpace(AgentInstallerPath) && !File.Exists(AgentInstallerPath))
            {
                Msg.Warning("Agent Installer path not found:\r\n" + AgentInstallerPath, "Warning", MessageBoxButtons.OK);
                AgentInstallerPath = "";
            }
        }

        /// <summary>
        /// Moves the selected test one row up; the first row can't move. AutoUpateTestList is set
        /// around the remove and insert so re-adding a checked item doesn't prompt or store, and
        /// the new order is stored once afterwards.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            if (lstTests.SelectedIndices.Count <= 0)
                return;
            int intselectedindex = lstTests.SelectedIndices[0];

            if (intselectedindex <= 0 || intselectedindex >= lstTests.Items.Count)
                return;

            AutoUpateTestList = true;
            ListViewItem lvi = lstTests.Items[intselectedindex];
            lstTests.Items.Remove(lvi);
            lstTests.Items.Insert(intselectedindex - 1, lvi);
            lstTests.Items[intselectedindex - 1].Focused = true;

            // sets the test case selected
            lstTests.Select();
            AutoUpateTestList = false;

            StoreTestList();
        }

        /// <summary>
        /// Same as moving up but one row down; the last row, index Count - 1, can't move.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            if (lstTests.SelectedIndices.Count <= 0)
                return;
            int intselectedindex = lstTests.SelectedIndices[0];

            if (intselectedindex < 0 || intselectedindex >= lstTests.Items.Count - 1)
                return;

            AutoUpateTestList = true;
            ListViewItem lvi = lstTests.Items[intselectedindex];
            lstTests.Items.Remove(lvi);
            lstTests.Items.Insert(intselectedindex + 1, lvi);
            lstTests.Items[intselectedindex + 1].Focused = true;

            // sets the test case selected
            lstTests.Select();
            AutoUpateTestList = false;
            StoreTestList();
        }

        /// <summary>
        /// While btnAbort is enabled, that is during a run, the user can't switch tabs.
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (btnAbort.Enabled == true)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clears the stored list and both filters, then rescans, so RestoreTestList lists every
        /// scanned test that passes the remaining checks. Setting the category index to -1 fires
        /// its handler, which returns at once.
        /// </summary>
        private void btnLoadDefaults_Click(object sender, EventArgs e)
        {
            JsonTests = "";
            RegKey.SaveAppSetting("TestCategory", "");
            RegKey.SaveAppSetting("TestControlMode", "");

            cmbTestCategories.SelectedIndex = -1;
            cmbTestCategories.Text = "Test Case Categories";
            cmbTestControlModes.Text = "Test Control Modes";
            ScanForTests();
        }

        /// <summary>
        /// Delete removes the selected test from the shown list only; it stays in defaultTestItems,
        /// so Load Defaults brings it back.
        /// </summary>
        private void lstTests_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (lstTests.SelectedIndices.Count <= 0)
                    return;

                ListViewItem lvi = lstTests.SelectedItems[0];

                var dr = Msg.Info("Do you want to remove test case " + lvi.Text + "?", "Confirmation", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    lstTests.Items.Remove(lvi);
                    StoreTestList();
                }
            }
        }

        /// <summary>
        /// Shift+Up and Shift+Down reorder instead of moving the selection; Handled stops the
        /// default key action.
        /// </summary>
        private void lstTests_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift == true)
            {
                if (e.KeyCode == Keys.Up)
                {
                    e.Handled = true;
                    btnMoveUp_Click(null, null);
                }
                if (e.KeyCode == Keys.Down)
                {
                    e.Handled = true;
                    btnMoveDown_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Flags the engine and logger as closing; the close itself is not canceled.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            UserAborted = true;
            Engine.Aborted = true;
            FormClosingFlag = true;
            Log.ClosingFlag = true;
        }

        /// <summary>
        /// Relays to the outer splitter handler so the dashboard buttons are repositioned.
        /// </summary>
        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            splitContainer1_SplitterMoved(null, null);
        }


        /// <summary>
        /// Windows Installer entry point; returns 0 on success, otherwise an installer error code,
        /// which InstallAgent passes back as its result.
        /// </summary>
        [DllImport(@"msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint MsiInstallProduct(String packagePath, String commandLine);

        /// <summary>
        /// Returns 0 when the installer succeeded and the rpcnet service reached Running within
        /// about ten one-second checks; returns 1 for a missing path, an unknown file type or a
        /// service that never started, or the installer's own nonzero code. AgentInstallInProgress
        /// pauses agent status polling in DeviceStateRefresh while the installer runs, and an EXE
        /// installer runs hidden and is waited for on the calling thread.
        /// </summary>
        public async Task<int> InstallAgent()
        {
            Log.New("Installing agent... ");

            if (string.IsNullOrEmpty(AgentInstallerPath))
            {
                Msg.Error("Agent Installer path must be selected in Agent Installers tab.", "Error", MessageBoxButtons.OK);
                return 1;
            }
            if (!File.Exists(AgentInstallerPath))
            {
                Msg.Error("Agent Installer path not found: " + AgentInstallerPath, "Error", MessageBoxButtons.OK);
                return 1;
            }

            AgentInstallInProgress = true;

            // allow installer logs to show on screen
            await Task.Delay(1000);

            int returncode = 0;
            if (Path.GetExtension(AgentInstallerPath).ToLower() == ".msi")
            {
                returncode = (int)MsiInstallProduct(AgentInstallerPath, "MsiLogFileLocation=AagentInstaller.log MsiLogging=vx");
            }
            else if (Path.GetExtension(AgentInstallerPath).ToLower() == ".exe")
            {
                var process = new System.Diagnostics.Process() { StartInfo = { FileName = AgentInstallerPath, Arguments = "/S /V/passive", WindowStyle = ProcessWindowStyle.Hidden } };
                process.Start();
                process.WaitForExit();
                returncode = process.ExitCode;
            }
            else
            {
                Msg.Error("Agent installer file type must be MSI or EXE", "Error", MessageBoxButtons.OK);
                returncode = 1;
            }

            AgentInstallInProgress = false;

            if (returncode != 0) return returncode;

            Log.Indent++;

            // wait up to 10 seconds for rpcnet service
            for (int tries = 0; tries < 10; tries++)
            {
                await Task.Delay(1000);

                if (Helper.CheckService("rpcnet") == "Running") break;
                Log.New("rpcnet service not running\r\n");
            }

            Log.Indent--;

            // Checked again after the loop because the loop also ends after ten failed tries.
            if (Helper.CheckService("rpcnet") != "Running") return 1;
            QuasaliaUtil.Log.New("rpcnet service is running");

            QuasaliaUtil.Log.New("Install complete");
            return 0;
        }
        /// <summary>
        /// Starts browsing in the executable's folder; the chosen file is saved through
        /// AgentInstallerPath.
        /// </summary>
        private void btnAgentInstallerBrowse_Click(object sender, EventArgs e)
        {
            dlgOpenFile.FileName = "";
            dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            dlgOpenFile.Filter = "Installer files (*.msi, *.exe)|*.msi;*.exe|Allfiles (*.*)|*.*";
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                AgentInstallerPath = dlgOpenFile.FileName;
            }
        }

        /// <summary>
        /// false locks the UI for a run, enabling Abort and disabling the list, buttons, menus and
        /// firmware tab; true reverses it, with Run enabled only if tests are checked.
        /// </summary>
        private void ControlsOnRunningTests(bool enabled)
        {
            btnAbort.Enabled = !enabled;

            if (enabled && GetNumOfSelectedTests() > 0) btnRunTests.Enabled = true;
            else btnRunTests.Enabled = false;

            btnSelectAll.Enabled = enabled;
            btnLoadDefaults.Enabled = enabled;
            btnMoveUp.Enabled = enabled;
            btnMoveDown.Enabled = enabled;
            lstTests.Enabled = enabled;
            fileToolStripMenuItem.Enabled = enabled;
            settingsToolStripMenuItem.Enabled = enabled;
            toolsToolStripMenuItem.Enabled = enabled;
            operationsToolStripMenuItem.Enabled = enabled;
            tabFwStatus.Enabled = enabled;
        }

        /// <summary>
        /// Moves the run's temp log into the main log, but only if that file already exists. It
        /// also writes a signed copy named IxmeLix_ plus a 15-character stamp: four-digit year,
        /// two-digit month and day, "T", then two-digit hour, minute and second. The copy is
        /// written to the current directory.
        /// </summary>
        private void SaveTempTestLogFileAndSign()
        {
            try
            {
                string tempLogName = (string)RegKey.LoadAppSetting("LogTempPath", "");
                if (string.IsNullOrEmpty(tempLogName) || !File.Exists(tempLogName))
                {
                    Log.New("Warning: Test log temp file not found, test results may be lost.\r\n");
                    return;
                }

                string text = File.ReadAllText(tempLogName);
                // After these two steps the temp file and its setting are gone, so the text exists
                // only in this method.
                File.Delete(tempLogName);
                RegKey.SaveAppSetting("LogTempPath", ""); // clear temp log file name

                // append everything to the log file in Log File Path
                if (File.Exists(LogFilePath)) File.AppendAllText(LogFilePath, text);

                // save log text to a signed file
                DateTime dt;
                // The stamp uses the same UTC or local choice as the log timestamps.
                if (LogTimeUtc) dt = DateTime.Now.ToUniversalTime();
                else dt = DateTime.Now.ToLocalTime();
                string ds = dt.Year.ToString() + dt.Month.ToString("d2") + dt.Day.ToString("d2");
                ds += "T" + dt.Hour.ToString("d2") + dt.Minute.ToString("d2") + dt.Second.ToString("d2");
                // The signature covers the text as read, before the signature line is appended.
                text = text + GenTextSignature(text) + "\r\n";
                string tsftLogName = "IxmeLix_" + ds + ".log";
                File.WriteAllText(tsftLogName, text);
                Log.New("Test log file saved: {0}\r\n", tsftLogName);
            }
            catch (Exception ex)
            {
                Log.New("Error writing log file: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs checked tests from CurrentTestIndex onward, saving the index before each so a
        /// reboot inside a test resumes it; each finished test is unchecked and stored so it isn't
        /// run again, and a failed test stops the loop. Afterwards the run state is cleared,
        /// logging returns to the main file, the temp log is signed and saved, the UI is unlocked
        /// and a closing message is shown.
        /// </summary>
        async void RunTests()
        {
            ControlsOnRunningTests(false);

            // if only online tests are selected, wait for the network
            if (ToolControlledTestsSelected == 0)
            {
                // Waits up to 50 x 100 ms, about 5 s, for the network when no tool-controlled test
                // is selected, pumping messages between sleeps.
                for (int i = 0; i < 50; i++)
                {
                    if (IsNetworkOnline) break;
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }

            for (int k = CurrentTestIndex; k < lstTests.Items.Count; k++)
            {
                ListViewItem li = lstTests.Items[k];

                if (li.Checked)
                {
                    CurrentTestIndex = k;
                    Log.New("Starting test {0}\r\n", li.Text);
                    Log.Indent++;
                    TestInProgress = li.Text;

                    var ti = li.Tag as ITestCase;
                    if (ti != null)
                    {
                        // The refresh timer runs during each test so device state keeps updating.
                        tmrRefresh.Start();
                        ListViewItem tmp = li;
                        bool passed = await ti.Run();
                        MarkTestResult(tmp, passed);
                        await Task.Delay(1000);
                    }
                    li.Checked = false;

                    StoreTestList();

                    // The reboot counter is per test, so Reboot's limit applies to each test
                    // separately.
                    Engine.RebootCount = 0;

                    Log.Indent--;
                    Log.Add("\r\n");

                    // Checked after the test's bookkeeping, so an aborted test is still unchecked
                    // and stored.
                    if (Engine.Aborted) break;
                }
            }
            tmrRefresh.Start();

            CurrentTestIndex = 0;
            TestInProgress = "";
            RegKey.SaveAppSetting("TestInProgress", TestInProgress);
            RegKey.SaveAppSetting("LogInProgress", "");
            // Logging switches back to the main file before the temp log is moved into it.
            Log.FilePath = LogFilePath;

            // save temporary test log file and sign it with key
            SaveTempTestLogFileAndSign();

            ControlsOnRunningTests(true);
            await Refresh_Click();
            if (Engine.Aborted)
            {
                if (UserAborted) Msg.Info("Test execution aborted by the user", "Information", MessageBoxButtons.OK);
                else Msg.Info("Test execution failed", "Information", MessageBoxButtons.OK);
            }
            else
            {
                Msg.Info("All scheduled tests completed", "Information", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Hashes each line's ASCII bytes in order with SHA-256, without line breaks, then the last
        /// strList entry as the final block. The result is $, the entry index in two digits and the
        /// Base64 hash; with one entry that is $00 followed by 44 Base64 characters for the 32-byte
        /// hash. Non-ASCII characters hash as the encoder's replacement byte, and verification does
        /// the same.
        /// </summary>
        string GenTextSignature(string[] textLines)
        {
            SHA256 hash = SHA256.Create();
            foreach (var txtLine in textLines)
            {
                var data = Encoding.ASCII.GetBytes(txtLine);
                hash.TransformBlock(data, 0, data.Length, null, 0);
            }

            int strNum = strList.Length - 1;
            string str = strList[strNum];
            var str2 = Encoding.ASCII.GetBytes(str);
            hash.TransformFinalBlock(str2, 0, str2.Length);

            string ret = "$" + strNum.ToString("d2") + Convert.ToBase64String(hash.Hash);
            return ret;
        }

        /// <summary>
        /// Splits on CRLF only; a trailing CRLF yields a final empty line that adds no bytes, so
        /// the text hashes the same with or without it.
        /// </summary>
        string GenTextSignature(string text)
        {
            string[] strlist = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            return GenTextSignature(strlist);
        }

        /// <summary>
        /// Shape of one entry in the stored JSON test list; Newtonsoft serializes these public
        /// fields by name, so renaming one loses that value from stored lists.
        /// </summary>
        public class Test
        {
            public string name = "";
            /// <summary>
            /// Position in lstTests when stored; RestoreTestList uses it to restore the order.
            /// </summary>
            public int index;
            public bool enabled;
            public string result = "";
        }

        /// <summary>
        /// Saves every shown test's name, position, check state and result (third column, if
        /// present) as JSON under the current mode's key.
        /// </summary>
        void StoreTestList()
        {
            List<Test> testList = new List<Test>(lstTests.Items.Count);
            for (int i = 0; i < lstTests.Items.Count; i++)
            {
                ListViewItem li = lstTests.Items[i];
                if (li != null)
                {
                    Test t = new Test();
                    t.name = li.SubItems[0].Text;
                    t.index = i;
                    t.enabled = li.Checked;
                    if (li.SubItems.Count >= 3) t.result = li.SubItems[2].Text;
                    testList.Add(t);
                }
            }
            JsonTests = JsonConvert.SerializeObject(testList);
        }

        /// <summary>
        /// With a stored list no longer than the scanned set, items are re-added in stored order by
        /// matching index then name, taking their stored check and result, and scanned tests
        /// missing from the stored list are left out. Otherwise every scanned test is added with
        /// its current check state and the list is stored again. In both paths skipTestCase filters
        /// items, and AutoUpateTestList keeps the checks from prompting.
        /// </summary>
        void RestoreTestList(List<ListViewItem> defaultTestItems)
        {
            AutoUpateTestList = true;
            // Clearing first detaches the shared items, since a ListViewItem already in a ListView
            // can't be added again.
            lstTests.Items.Clear();

            List<Test> list = JsonConvert.DeserializeObject<List<Test>>(JsonTests);

            // keep previous results and checked status only if the number of test cases match
            // (this assumes test cases do not move around)
            if (list != null && defaultTestItems.Count >= list.Count)
            {
                for (int k = 0; k < defaultTestItems.Count; k++)
                {
                    // Walks indices from 0 to the scanned count; a stored index beyond that is
                    // never looked up.
                    Test t = list.Find(x => x.index == k);
                    if (t != null)
                    {
                        ListViewItem li = defaultTestItems.Find(x => x.Text == t.name);
                        if (li != null)
                        {
                            li.Checked = t.enabled;
                            li.UseItemStyleForSubItems = false;                                     // this is needed to show colored text for subitems

                            TestCaseTemplate tc = li.Tag as TestCaseTemplate;
                            DebugLogTestCase(k, li, tc);
                            // A filtered item is skipped after its check state was set, so the
                            // state is kept for when a filter changes.
                            if (skipTestCase(tc)) continue;

                            ListViewItem.ListViewSubItem subItem = null;

                            while (li.SubItems.Count < 3)                                           // don't assume there are 3 subitems, it may depend on version
                            {  // since subitems are persisted they won't get reinited if key is present
                                subItem = new ListViewItem.ListViewSubItem();
                                li.SubItems.Add(subItem);
                            }
                            if (tc.IsToolControlled) li.ToolTipText = "Tool Controlled";
                            else li.ToolTipText = "Server Controlled";

                            subItem = li.SubItems[2];                                               // refers to third subitem
                            if (t.result == "Pass")
                            {
                                subItem.ForeColor = Color.Green;
                                subItem.Text = "Pass";
                            }
                            else if (t.result == "Fail")
                            {
                                subItem.ForeColor = Color.Red;
                                subItem.Text = "Fail";
                            }
                            else subItem.Text = t.result;                                           // probably empty

                            lstTests.Items.Add(li);
                        }
                    }
                }
            }
            else
            {   // in this case clear previous results and add everything to the list as unchecked
                for (int k = 0; k < defaultTestItems.Count; k++)
                {
                    ListViewItem li = defaultTestItems[k];
                    TestCaseTemplate tc = li.Tag as TestCaseTemplate;
                    DebugLogTestCase(k, li, tc);
                    if (skipTestCase(tc)) continue;

                    if (tc.IsToolControlled) li.ToolTipText = "Tool Controlled";
                    else li.ToolTipText = "Server Controlled";

                    lstTests.Items.Add(li);
                }
                // Stores only what is shown, so the next restore takes the first branch and lists
                // just those tests.
                StoreTestList();
            }

            // Recounts so the Run button and ToolControlledTestsSelected match the rebuilt list.
            GetNumOfSelectedTests();
            AutoUpateTestList = false;
        }

        /// <summary>
        /// With the Log box checked, writes index, name and category padded to 3, 25 and 15
        /// columns; skipTestCase then appends its verdict on the same line.
        /// </summary>
        void DebugLogTestCase(int n, ListViewItem li, TestCaseTemplate tc)
        {
            if (chkLog.Checked)
            {
                Log.New("{0} {1} {2} ", n.ToString().PadRight(3), li.Text.PadRight(25), tc.Category.PadRight(15));
                if (tc.IsToolControlled) Log.Add("Tool Controlled ");
                else Log.Add("        ");
            }
        }

        /// <summary>
        /// Saves the chosen category and rebuilds the list; a cleared selection (-1) is ignored.
        /// </summary>
        private void cmbTestCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTestCategories.SelectedIndex < 0) return;
            string tcat = (string)cmbTestCategories.SelectedItem;
            RegKey.SaveAppSetting("TestCategory", tcat);

            // refresh list
            RestoreTestList(defaultTestItems);
        }

        /// <summary>
        /// Saves the chosen control mode and rebuilds the list; a cleared selection is ignored.
        /// </summary>
        private void cmbTestControlMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTestControlModes.SelectedIndex < 0) return;
            string tmode = (string)cmbTestControlModes.SelectedItem;
            RegKey.SaveAppSetting("TestControlMode", tmode);

            // refresh list
            RestoreTestList(defaultTestItems);
        }

        /// <summary>
        /// Returns true to hide a test. Tool-controlled tests are hidden on a non-General platform
        /// when production keys are off or the test isn't marked to work on the production
        /// platform; server-controlled tests are hidden on emulated variables. Category (index 0 is
        /// All) and control mode filters follow. The mode check compares the combo index with
        /// TestControlMode values, so the combo's item order must match that enum.
        /// </summary>
        bool skipTestCase(TestCaseTemplate tc)
        {
            bool isProdPlatformId = (FwStatusControl.PlatformId == (uint)PlatformId.General);
            if (tc.IsToolControlled)
            {
                if (!isProdPlatformId && !OptionsControl.OptionKeysProduction)
                {
                    if (chkLog.Checked) Log.Add("- PlatformId not 00000001, but Production Keys disabled");
                    return true;
                }
                if (!isProdPlatformId && !tc.WorksOnProdPlatform)
                {
                    if (chkLog.Checked) Log.Add("- PlatformId not 00000001, and test only enabled for PlatformId 00000001");
                    return true;
                }
            }
            else
            {
                if (UefiVarsEmulated)
                {
                    if (chkLog.Checked) Log.Add("- Online test, but Emulated environment");
                    return true;
                }
            }

            if (cmbTestCategories.SelectedIndex > 0)
            {
                if (tc.Category != (string)cmbTestCategories.SelectedItem)
                {
                    if (chkLog.Checked) Log.Add("- Does not match current category");
                    return true;
                }
            }

            // filter by Control Mode
            if (((cmbTestControlModes.SelectedIndex == (int)TestControlMode.ServerControlled) && tc.IsToolControlled) ||
                      ((cmbTestControlModes.SelectedIndex == (int)TestControlMode.ToolControlled) && !(tc.IsToolControlled)))
            {
                return true;
            }

            if (chkLog.Checked) Log.Add("+");

            return false;
        }

        /// <summary>
        /// Writes Pass in green or Fail in red into the third column, adding empty columns if the
        /// item has fewer. A fail also sets Engine.Aborted, which ends the run after this test.
        /// </summary>
        void MarkTestResult(ListViewItem liTest, bool resultPass)
        {
            ListViewItem.ListViewSubItem subItem = null;
            liTest.UseItemStyleForSubItems = false;                                         // this is needed to show colored text for subitems
            while (liTest.SubItems.Count < 3)                                               // don't assume there are 3 subitems, it may depend on version
            {  // since subitems are persisted they won't get reinited if key is present
                subItem = new ListViewItem.ListViewSubItem();
                liTest.SubItems.Add(subItem);
            }
            subItem = liTest.SubItems[2];                                                   // refers to third subitem
            if (resultPass)
            {
                subItem.ForeColor = Color.Green;
                subItem.Text = "Pass";
                Log.New("{0} test: Pass\r\n", liTest.Text);
            }
            else
            {
                subItem.ForeColor = Color.Red;
                subItem.Text = "Fail";
                Engine.Aborted = true;
                Log.New("{0} test: Fail\r\n", liTest.Text);
            }
        }

        /// <summary>
        /// Writes a device summary block into the log at the start of a run. Inventory values are
        /// read only on real variables with inventory present, by fixed keys that must all exist;
        /// firmware ids print as eight hex digits, e.g. 1 as 0x00000001.
        /// </summary>
        void LogDeviceInfo()
        {
            Log.Add("=============================================================================\r\n");

            if (!UefiVarsEmulated && AgentApi.InventoryDict != null && AgentApi.InventoryDict.Count > 0)
            {
                Log.Add("Make:            {0}\r\n", AgentApi.InventoryDict["ComputerMake"]);
                Log.Add("Model:           {0}\r\n", AgentApi.InventoryDict["ComputerModel"]);
                Log.Add("Serial:          {0}\r\n", AgentApi.InventoryDict["ComputerSerial"]);
                Log.Add("BIOS Version:    {0}\r\n", AgentApi.InventoryDict["SystemBiosVersion"]);
                Log.Add("Computer name:   {0}\r\n", AgentApi.InventoryDict["ComputerName"]);
            }

            if (FwStatusControl.PlatformId != 0)          // don't show information before it's available
            {
                Log.Add("Platform Id:     {0}\r\n", "0x" + FwStatusControl.PlatformId.ToString("X8"));
                Log.Add("FW Version:      {0}\r\n", FwStatusControl.ProductVersionAsString);
                Log.Add("FW UUID:         {0}\r\n", FwStatusControl.DeviceUUID.ToString());
                Log.Add("AuthBLob Time:   {0}\r\n", FwStatusControl.LastAuthBlobTime.ToString());
                Log.Add("Server Id:       {0}\r\n", "0x" + FwStatusControl.ServerId.ToString("X8"));
            }
            Log.Add("Persistence:     {0}\r\n", AgentStatusControl.PersistenceStatus);
            Log.Add("ESN:             {0}\r\n", AgentStatusControl.DeviceEsn);
            if (LogTimeUtc) Log.Add("Log timestamps:  {0}\r\n", "UTC Time");
            else Log.Add("Log timestamps:  {0}\r\n", TimeZoneInfo.Local.DisplayName);
            Log.Add("-----------------------------------------------------------------------------\r\n");
        }

        /// <summary>
        /// Checks the selection, switches logging to a new temp file recorded under LogTempPath,
        /// writes the device block, requires a server connection when any server-controlled test is
        /// checked and a valid token when Unenroll is checked, then resets run state, stores the
        /// list and starts RunTests without awaiting it.
        /// </summary>
        private async void btnRunTests_Click(object sender, EventArgs e)
        {
            int selTests = GetNumOfSelectedTests();
            if (selTests == 0)
            {
                Msg.Error("No tests selected", "Error", MessageBoxButtons.OK);
                btnRunTests.Enabled = false;
                return;
            }

            // create temporary log file (we'll save intermediate log results there until the tests are completed)
            string tempLogName = Path.GetTempFileName();
            RegKey.SaveAppSetting("LogTempPath", tempLogName);
            Log.FilePath = tempLogName;

            LogDeviceInfo();

            // selTests minus the tool-controlled count is the number of server-controlled tests;
            // e.g. 3 checked with 1 tool-controlled leaves 2, so the connection is required.
            if ((selTests - ToolControlledTestsSelected > 0) && !CheckConnection())
            {
                Msg.Error("Connectivity with Fabrikam server is required to perform tests.\r\nPlease check your Internet connection and try again", "Error", MessageBoxButtons.OK);
                return;
            }

            // check if security token valid for unenroll test
            foreach (ListViewItem li in lstTests.Items)
            {
                if (li.Checked && li.Text == "Unenroll")
                {
                    if (!await QuasaliaApi.CheckSecurityToken())
                    {
                        string more = "";
                        if (QuasaliaApi.LastException != null)
                            more = "\r\n" + QuasaliaApi.LastException.Message;
                        Msg.Error("Security Token is required for Unenroll test.\r\nPlease check that you have a valid token in Web Console." + more, "Error", MessageBoxButtons.OK);
                        if (QuasaliaApi.LastException != null)
                            Log.New(QuasaliaApi.LastException.HelpLink);
                        return;
                    }
                }
            }

            // reset test state
            CurrentTestIndex = 0;
            Engine.RebootCount = 0;
            Engine.Aborted = false;
            UserAborted = false;

            // save the test list and start the tests
            StoreTestList();
            RunTests();
        }

        /// <summary>
        /// Checks every shown test with prompts and storing suppressed; the checks are stored when
        /// StoreTestList next runs, as when Run is pressed.
        /// </summary>
        private void btnSelectAllTests_Click(object sender, EventArgs e)
        {
            AutoUpateTestList = true;
            foreach (ListViewItem li in lstTests.Items)
            {
                li.Checked = true;
            }
            AutoUpateTestList = false;
            GetNumOfSelectedTests();
        }

        /// <summary>
        /// Verifies each signature line in turn. For signature n the file is hashed from the top,
        /// each line's ASCII bytes in order, earlier signature lines included as plain text, up to
        /// the nth line starting with $; that line's two-digit index picks the strList entry for
        /// the final block, and its Base64 must match. Any line starting with $ counts as a
        /// signature; a parse error reports the file as corrupt, and a file with none reports
        /// unsigned.
        /// </summary>
        private void verifyLogFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgOpenFile.FileName = "";
            if (Path.IsPathRooted(Log.FilePath)) dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Log.FilePath);
            else dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            dlgOpenFile.Filter = "Log files (*.log, *.txt)|*.log;*.txt|All files (*.*)|*.*";

            if (dlgOpenFile.ShowDialog() != DialogResult.OK) return;

            string fileName = dlgOpenFile.FileName;
            if (!File.Exists(fileName))
            {
                Msg.Error("File does not exist " + fileName, "Error", MessageBoxButtons.OK);
                return;
            }

            string[] fileContents = File.ReadAllLines(fileName);
            int expNumSig = 0;
            int numSig = 0;
            foreach (var ln in fileContents)
            {
                if (ln.StartsWith("$")) numSig++;
            }

            try
            {
                bool nextSignature = true;
                while (nextSignature)
                {
                    nextSignature = false;
                    int sigNum = 0;
                    // A new hash per pass, because the final block ends the previous one.
                    var hash = SHA256Managed.Create();
                    for (int k = 0; k < fileContents.Length; k++)
                    {
                        var txtLine = fileContents[k];
                        var data = Encoding.ASCII.GetBytes(txtLine);
                        if (txtLine.StartsWith("$"))
                        {
                            // Signatures already verified are hashed as ordinary lines, as
                            // GenTextSignature did when it signed the longer text.
                            if (sigNum != expNumSig)
                            {
                                sigNum++;
                            }
                            else
                            {
                                var sigid = int.Parse(txtLine.Substring(1, 2));
                                var sigVal = txtLine.Substring(3);
                                // An index past the end of strList means this build lacks that
                                // signing string.
                                if (sigid >= strList.Length)
                                {
                                    Msg.Error("Log file was signed with a newer version of the tool.", "Error", MessageBoxButtons.OK);
                                    return;
                                }
                                string strIn = strList[sigid];

                                var str = Encoding.ASCII.GetBytes(strIn);
                                hash.TransformFinalBlock(str, 0, str.Length);
                                string computed_hash = Convert.ToBase64String(hash.Hash);

                                if (sigVal != computed_hash)
                                {
                                    Msg.Error("Log file verification failed", "Error", MessageBoxButtons.OK);
                                    return;
                                }

                                // verify the next signature from the beginning of the file
                                expNumSig++;
                                nextSignature = true;
                                break;
                            }
                        }
                        hash.TransformBlock(data, 0, data.Length, null, 0);
                    }
                }
            }
            catch
            {
                Msg.Error("Log file is corrupted", "Error", MessageBoxButtons.OK);
                return;
            }

            if (expNumSig == 0)
            {
                Msg.Error("Log file is not signed", "Error", MessageBoxButtons.OK);
                return;
            }

            Msg.Info("Log file verified successfully", "Information", MessageBoxButtons.OK);
        }

        private void setSmbiosPlatformToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SmbiosPlatformDlg dlg = new SmbiosPlatformDlg())
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Opens an input dialog prefilled with the current status and EFI status in hex; the OK
        /// button is relabeled Calculate and has no dialog result, so the dialog stays open and
        /// each click logs the decoded values.
        /// </summary>
        private void decodeStatusCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (dlgInput dlg = new dlgInput())
            {
                dlg.btnOK.Text = "Calculate";
                dlg.btnOK.DialogResult = DialogResult.None;
                dlg.btnCancel.Text = "Close";
                dlg.lblName.Text = "Quasalia Status Code";
                dlg.txtValue.Text = "0x" + FwStatusControl.Status.ToString("x4");

                var dlgItem = new dlgInput.DlgItem(dlg, "EFI Status Code", "0x" + FwStatusControl.EfiStatus.ToString("x4"));

                dlg.btnOK.Click += (btnCalc, evtCalc) =>
                {
                    decodeStatus(btnCalc, evtCalc, dlg, dlgItem);
                };

                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Parses both values; Misc.ParseInt signals a bad format with UInt32.MaxValue. Values must
        /// fit 16 bits before the cast to ushort, so 0xffff is accepted and 0x10000 rejected. The
        /// EFI value is decoded only if the first one passed.
        /// </summary>
        void decodeStatus(object sender, EventArgs e, dlgInput dlg, dlgInput.DlgItem dlgItem)
        {
            uint val = Misc.ParseInt(dlg.txtValue.Text);
            if (val == UInt32.MaxValue)
            {
                Log.New("Quasalia Status code format is incorrect.");
                return;
            }
            if (val > 0xffff)
            {
                Log.New("Quasalia Status code value must not exceed 0xffff.");
                return;
            }
            Log.New("Quasalia Status decoded: {0}", QuasaliaStatus.InterpretStatus((ushort)val, false, 0));

            uint val1 = Misc.ParseInt(dlgItem.Value);
            if (val1 == UInt32.MaxValue)
            {
                Log.New("EFI Status code format is incorrect.");
                return;
            }
            if (val1 > 0xffff)
            {
                Log.New("EFI Status code value must not exceed 0xffff.");
                return;
            }
            Log.New("EFI Status decoded: {0}", QuasaliaStatus.InterpretEfiStatus((ushort)val1, false));
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSingleTab(tabOptions, OptionsControl);
        }

        /// <summary>
        /// Reads the variable by name and vendor GUID for the dialog; after OK, null bytes mean
        /// nothing to write, otherwise the bytes are written back under the same name and GUID.
        /// </summary>
        private void setQuasaliaDebugCfgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dbg = DrasaNia.VarEmu.ReadVariable("QuasaliaDebugCfg", "c7f83eaa-bde5-49aa-af79-853fc054e9ab", out uint pAttribs);
            using (DebugCfg dlg = new DebugCfg(dbg))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.QuasaliaDebugCfgBytes == null) return;
                    if (!DrasaNia.VarEmu.WriteVariable("QuasaliaDebugCfg", "c7f83eaa-bde5-49aa-af79-853fc054e9ab", dlg.QuasaliaDebugCfgBytes))
                        Msg.Error("Could not write UEFI variable QuasaliaDebugCfg.", "Error", MessageBoxButtons.OK);
                }
            }
        }

        private void secureLocalCommunicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSingleTab(tabSecureLocalCommunication, SecureLocalCommunicationControl);
        }

        /// <summary>
        /// Logs the parsed records of a chosen binary file; the dialog starts in the log file's
        /// folder when its path is rooted, else in the executable's.
        /// </summary>
        private void decodeInfoRecordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgOpenFile.FileName = "";
            if (Path.IsPathRooted(Log.FilePath)) dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Log.FilePath);
            else dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            dlgOpenFile.Filter = "BIN files (*.bin)|*.bin|All files (*.*)|*.*";

            if (dlgOpenFile.ShowDialog() != DialogResult.OK) return;

            string fileName = dlgOpenFile.FileName;
            if (!File.Exists(fileName))
            {
                Msg.Error("File does not exist " + fileName, "Error", MessageBoxButtons.OK);
                return;
            }

            var recs = InfoRecord.GetRecords(File.ReadAllBytes(fileName));
            StringWriter sw = new StringWriter();
            Log.New(InfoRecord.Parse(recs, sw, true));
        }

        /// <summary>
        /// Decodes a variable table file into the log. If the first two 32-bit words are a size
        /// equal to the file length and the wrapper type, reading continues after that 8-byte
        /// header; otherwise it restarts at byte 0. Records are then parsed until the end of the
        /// buffer.
        /// </summary>
        private void decodeVarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgOpenFile.FileName = "";
            if (Path.IsPathRooted(Log.FilePath)) dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Log.FilePath);
            else dlgOpenFile.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            dlgOpenFile.Filter = "BIN files (*.bin)|*.bin|All files (*.*)|*.*";

            if (dlgOpenFile.ShowDialog() != DialogResult.OK) return;

            string fileName = dlgOpenFile.FileName;
            if (!File.Exists(fileName))
            {
                Msg.Error("File does not exist " + fileName, "Error", MessageBoxButtons.OK);
                return;
            }

            var buf = File.ReadAllBytes(fileName);
            if (buf.Length < 30)
            {
                Msg.Error("File is too small to be a valid variable table.", "Error", MessageBoxButtons.OK);
                return;
            }

            string outTxt = "";
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            uint size = br.ReadUInt32();
            var valType = br.ReadUInt32();
            if (valType == 0x0602)
            {
                if (size != buf.Length)
                {
                    br.BaseStream.Seek(0, SeekOrigin.Begin);
                }
                else
                    Log.New("Variable Table wrapped into Info Record");
            }
            else
            {
                br.BaseStream.Seek(0, SeekOrigin.Begin);
            }
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                var varRec = ParseVarRec(br);
                outTxt += varRec;
            }
            Log.New(outTxt);

            // Each record is a 16-byte GUID, 32-bit attributes, name size and data size, a UTF-16
            // name of that many bytes with trailing NULs trimmed, then the data; the next record
            // starts at an even offset. E.g. a record at 0 with a 10-byte name and 5 data bytes
            // ends at 28 + 10 + 5 = 43, and the next begins at 44.
            string ParseVarRec(BinaryReader _br)
            {
                var guid = new Guid(_br.ReadBytes(16));
                uint attrs = _br.ReadUInt32();
                uint strSize = _br.ReadUInt32();
                uint valSize = _br.ReadUInt32();
                string name = ASCIIEncoding.Unicode.GetString(_br.ReadBytes((int)strSize));
                name = name.TrimEnd(new char[] { '\x00' });
                var data = _br.ReadBytes((int)valSize);
                StringWriter sw = new StringWriter();
                sw.WriteLine("GUID: {0}", guid);
                sw.WriteLine("Name: {0}", name);
                sw.WriteLine("Attributes: {0}", attrs);
                sw.WriteLine("Data Size: {0}", valSize);
                sw.WriteLine("Data:\r\n{0}", Misc.Bin2HexText(data, true, " ", false, 1024));
                _br.BaseStream.Position = (_br.BaseStream.Position + 1) & ~1L;   // align to even byte
                return sw.ToString();
            }
        }
        #region "Windows Form Designer generated code "
        /// <summary>
        /// Disposes the designer component container, which holds the timers, the tooltip and the
        /// log context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;
        public ToolStripMenuItem settingsToolStripMenuItem;
        public ToolStripMenuItem keyManagementToolStripMenuItem;
        internal ToolStripMenuItem requestUnenrollToolStripMenuItem;
        internal ToolStripMenuItem operationsToolStripMenuItem;
        internal ToolStripMenuItem agentInstallersToolStripMenuItem;
        private MenuStrip mnuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private StatusStrip stsStrip;
        private SplitContainer splitContainer1;
        private TextBox txtLog;
        private TabControl tabControl;
        private TabPage tabFwStatus;
        private TabPage tabSystem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private TabPage tabDashboard;
        private ListView lstTests;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader3;
        private Label label27;
        private ColumnHeader columnHeader2;
        private Button btnRunTests;
        private Button btnSelectAll;
        private SaveFileDialog dlgSaveLog;
        private TabPage tabConsole;
        private OpenFileDialog dlgOpenFile;
        private Button btnAbort;
        private TabPage tabInstallers;
        private Button btnAgentInstallerBrowse;
        private Label label33;
        public ToolStripStatusLabel tsStatus;
        private ToolStripStatusLabel stsConnection;
        private Button btnInstallersClose;
        private ToolStripMenuItem launchApplicationsToolStripMenuItem;
        private TabPage tabAuthorization;
        private TabPage tabKeyManagement;
        private TabPage tabLaunchApplications;
        private TabPage tabAgentFiles;
        /// <summary>
        /// Ticks every 2000 ms into DeviceStateRefresh; started by Main_Shown or by RunTests.
        /// </summary>
        public System.Windows.Forms.Timer tmrRefresh;
        private ToolStripStatusLabel tsStatusAttest;
        private ToolStripStatusLabel tsStatusAuth;
        private System.Windows.Forms.Timer tmrCheckConnection;
        private TextBox txtAgentInstallerPath;
        private ContextMenuStrip ctxMenuLog;
        private ToolStripMenuItem clearLogToolStripMenuItem;
        private ToolStripMenuItem saveLogToolStripMenuItem;
        private ToolStripMenuItem installAgentToolStripMenuItem;
        private ToolStripMenuItem forceACallToolStripMenuItem;
        private ToolStripMenuItem cleanAgentToolStripMenuItem;
        internal SplitContainer splitContainer2;
        private ToolTip toolTip1;
        private Button btnMoveDown;
        private Button btnMoveUp;
        private Button btnLoadDefaults;
        private ToolStripMenuItem verifyLogFileToolStripMenuItem;
        private ComboBox cmbTestCategories;
        /// <summary>
        /// Passed to AgentStatusControl.UpdateAgentStatus on each real-mode refresh.
        /// </summary>
        public ToolStripProgressBar progBar;
        private ToolStripMenuItem setSmbiosPlatformToolStripMenuItem;
        private ToolStripMenuItem decodeStatusCodeToolStripMenuItem;
        public ToolStripStatusLabel tsStatusEmulated;
        private TabPage tabOptions;
        private ToolStripMenuItem setQuasaliaDebugCfgToolStripMenuItem;
        /// <summary>
        /// Static flag set by InstallAgent while an installer runs; DeviceStateRefresh skips agent
        /// status updates while it is true.
        /// </summary>
        public static bool AgentInstallInProgress;
        private CheckBox chkLog;
        private ComboBox cmbTestControlModes;
        private TabPage tabAblStatus;
        private ToolStripMenuItem secureLocalCommunicationToolStripMenuItem;
        private TabPage tabSecureLocalCommunication;
        private ToolStripMenuItem decodeInfoRecordsToolStripMenuItem;
        private ToolStripMenuItem decodeVarToolStripMenuItem;

        /// <summary>
        /// Builds the menus, status strip, split panels, tab pages and dashboard controls and wires
        /// their events. Both timers are only configured here (2000 ms refresh, 60000 ms connection
        /// check) and are started later in Main_Shown. KeyPreview lets Main_KeyUp see F5, and the
        /// control mode items must stay in the order skipTestCase expects.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            mnuStrip = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            exitToolStripMenuItem = new ToolStripMenuItem();
            settingsToolStripMenuItem = new ToolStripMenuItem();
            keyManagementToolStripMenuItem = new ToolStripMenuItem();
            secureLocalCommunicationToolStripMenuItem = new ToolStripMenuItem();
            launchApplicationsToolStripMenuItem = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            agentInstallersToolStripMenuItem = new ToolStripMenuItem();
            optionsToolStripMenuItem = new ToolStripMenuItem();
            verifyLogFileToolStripMenuItem = new ToolStripMenuItem();
            setSmbiosPlatformToolStripMenuItem = new ToolStripMenuItem();
            decodeStatusCodeToolStripMenuItem = new ToolStripMenuItem();
            setQuasaliaDebugCfgToolStripMenuItem = new ToolStripMenuItem();
            decodeInfoRecordsToolStripMenuItem = new ToolStripMenuItem();
            decodeVarToolStripMenuItem = new ToolStripMenuItem();
            operationsToolStripMenuItem = new ToolStripMenuItem();
            installAgentToolStripMenuItem = new ToolStripMenuItem();
            forceACallToolStripMenuItem = new ToolStripMenuItem();
            cleanAgentToolStripMenuItem = new ToolStripMenuItem();
            requestUnenrollToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            aboutToolStripMenuItem = new ToolStripMenuItem();
            stsStrip = new StatusStrip();
            progBar = new ToolStripProgressBar();
            tsStatus = new ToolStripStatusLabel();
            stsConnection = new ToolStripStatusLabel();
            tsStatusAttest = new ToolStripStatusLabel();
            tsStatusAuth = new ToolStripStatusLabel();
            tsStatusEmulated = new ToolStripStatusLabel();
            splitContainer1 = new SplitContainer();
            splitContainer2 = new SplitContainer();
            tabControl = new TabControl();
            tabDashboard = new TabPage();
            cmbTestControlModes = new ComboBox();
            chkLog = new CheckBox();
            cmbTestCategories = new ComboBox();
            btnLoadDefaults = new Button();
            btnMoveDown = new Button();
            btnMoveUp = new Button();
            btnAbort = new Button();
            btnSelectAll = new Button();
            btnRunTests = new Button();
            label27 = new Label();
            lstTests = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            tabFwStatus = new TabPage();
            tabSystem = new TabPage();
            tabConsole = new TabPage();
            tabInstallers = new TabPage();
            btnInstallersClose = new Button();
            btnAgentInstallerBrowse = new Button();
            label33 = new Label();
            txtAgentInstallerPath = new TextBox();
            tabOptions = new TabPage();
            tabAuthorization = new TabPage();
            tabKeyManagement = new TabPage();
            tabLaunchApplications = new TabPage();
            tabAgentFiles = new TabPage();
            tabAblStatus = new TabPage();
            tabSecureLocalCommunication = new TabPage();
            txtLog = new TextBox();
            ctxMenuLog = new ContextMenuStrip(components);
            clearLogToolStripMenuItem = new ToolStripMenuItem();
            saveLogToolStripMenuItem = new ToolStripMenuItem();
            tmrRefresh = new System.Windows.Forms.Timer(components);
            dlgSaveLog = new SaveFileDialog();
            dlgOpenFile = new OpenFileDialog();
            tmrCheckConnection = new System.Windows.Forms.Timer(components);
            toolTip1 = new ToolTip(components);
            mnuStrip.SuspendLayout();
            stsStrip.SuspendLayout();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            tabControl.SuspendLayout();
            tabDashboard.SuspendLayout();
            tabInstallers.SuspendLayout();
            ctxMenuLog.SuspendLayout();
            SuspendLayout();
            // 
            // mnuStrip
            // 
            mnuStrip.ImageScalingSize = new Size(24, 24);
            mnuStrip.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, settingsToolStripMenuItem, toolsToolStripMenuItem, operationsToolStripMenuItem, helpToolStripMenuItem });
            mnuStrip.Location = new Point(0, 0);
            mnuStrip.Name = "mnuStrip";
            mnuStrip.Size = new Size(784, 24);
            mnuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exitToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(92, 22);
            exitToolStripMenuItem.Text = "E&xit";
            exitToolStripMenuItem.Click += new EventHandler(CloseApp_Click);
            // 
            // settingsToolStripMenuItem
            // 
            settingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { keyManagementToolStripMenuItem, secureLocalCommunicationToolStripMenuItem, launchApplicationsToolStripMenuItem });
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            settingsToolStripMenuItem.Size = new Size(61, 20);
            settingsToolStripMenuItem.Text = "Settings";
            // 
            // keyManagementToolStripMenuItem
            // 
            keyManagementToolStripMenuItem.Name = "keyManagementToolStripMenuItem";
            keyManagementToolStripMenuItem.Size = new Size(230, 22);
            keyManagementToolStripMenuItem.Text = "Key Management";
            keyManagementToolStripMenuItem.Click += new EventHandler(keyManagementToolStripMenuItem_Click);
            // 
            // secureLocalCommunicationToolStripMenuItem
            // 
            secureLocalCommunicationToolStripMenuItem.Name = "secureLocalCommunicationToolStripMenuItem";
            secureLocalCommunicationToolStripMenuItem.Size = new Size(230, 22);
            secureLocalCommunicationToolStripMenuItem.Text = "Secure Local Communication";
            secureLocalCommunicationToolStripMenuItem.Click += new EventHandler(secureLocalCommunicationToolStripMenuItem_Click);
            // 
            // launchApplicationsToolStripMenuItem
            // 
            launchApplicationsToolStripMenuItem.Name = "launchApplicationsToolStripMenuItem";
            launchApplicationsToolStripMenuItem.Size = new Size(230, 22);
            launchApplicationsToolStripMenuItem.Text = "Launch Applications";
            launchApplicationsToolStripMenuItem.Click += new EventHandler(launchApplicationsToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { agentInstallersToolStripMenuItem, optionsToolStripMenuItem, verifyLogFileToolStripMenuItem, setSmbiosPlatformToolStripMenuItem, decodeStatusCodeToolStripMenuItem, setQuasaliaDebugCfgToolStripMenuItem, decodeInfoRecordsToolStripMenuItem, decodeVarToolStripMenuItem });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new Size(47, 20);
            toolsToolStripMenuItem.Text = "&Tools";
            // 
            // agentInstallersToolStripMenuItem
            // 
            agentInstallersToolStripMenuItem.Name = "agentInstallersToolStripMenuItem";
            agentInstallersToolStripMenuItem.Size = new Size(189, 22);
            agentInstallersToolStripMenuItem.Text = "&Agent Installers";
            agentInstallersToolStripMenuItem.Click += new EventHandler(agentInstallersToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new Size(189, 22);
            optionsToolStripMenuItem.Text = "&Options";
            optionsToolStripMenuItem.Click += new EventHandler(optionsToolStripMenuItem_Click);
            // 
            // verifyLogFileToolStripMenuItem
            // 
            verifyLogFileToolStripMenuItem.Name = "verifyLogFileToolStripMenuItem";
            verifyLogFileToolStripMenuItem.Size = new Size(189, 22);
            verifyLogFileToolStripMenuItem.Text = "&Verify Log File";
            verifyLogFileToolStripMenuItem.Click += new EventHandler(verifyLogFileToolStripMenuItem_Click);
            // 
            // setSmbiosPlatformToolStripMenuItem
            // 
            setSmbiosPlatformToolStripMenuItem.Name = "setSmbiosPlatformToolStripMenuItem";
            setSmbiosPlatformToolStripMenuItem.Size = new Size(189, 22);
            setSmbiosPlatformToolStripMenuItem.Text = "&Set SmbiosPlatform";
            setSmbiosPlatformToolStripMenuItem.Click += new EventHandler(setSmbiosPlatformToolStripMenuItem_Click);
            // 
            // decodeStatusCodeToolStripMenuItem
            // 
            decodeStatusCodeToolStripMenuItem.Name = "decodeStatusCodeToolStripMenuItem";
            decodeStatusCodeToolStripMenuItem.Size = new Size(189, 22);
            decodeStatusCodeToolStripMenuItem.Text = "&Decode Status Code";
            decodeStatusCodeToolStripMenuItem.Click += new EventHandler(decodeStatusCodeToolStripMenuItem_Click);
            // 
            // setQuasaliaDebugCfgToolStripMenuItem
            // 
            setQuasaliaDebugCfgToolStripMenuItem.Name = "setQuasaliaDebugCfgToolStripMenuItem";
            setQuasaliaDebugCfgToolStripMenuItem.Size = new Size(189, 22);
            setQuasaliaDebugCfgToolStripMenuItem.Text = "Set QuasaliaDebugCfg";
            setQuasaliaDebugCfgToolStripMenuItem.Click += new EventHandler(setQuasaliaDebugCfgToolStripMenuItem_Click);
            // 
            // decodeInfoRecordsToolStripMenuItem
            // 
            decodeInfoRecordsToolStripMenuItem.Name = "decodeInfoRecordsToolStripMenuItem";
            decodeInfoRecordsToolStripMenuItem.Size = new Size(189, 22);
            decodeInfoRecordsToolStripMenuItem.Text = "Decode InfoRecords";
            decodeInfoRecordsToolStripMenuItem.Click += new EventHandler(decodeInfoRecordsToolStripMenuItem_Click);
            // 
            // decodeVarToolStripMenuItem
            // 
            decodeVarToolStripMenuItem.Name = "decodeVarToolStripMenuItem";
            decodeVarToolStripMenuItem.Size = new Size(189, 22);
            decodeVarToolStripMenuItem.Text = "Decode Variable Table";
            decodeVarToolStripMenuItem.Click += new EventHandler(decodeVarToolStripMenuItem_Click);
            // 
            // operationsToolStripMenuItem
            // 
            operationsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { installAgentToolStripMenuItem, forceACallToolStripMenuItem, cleanAgentToolStripMenuItem, requestUnenrollToolStripMenuItem });
            operationsToolStripMenuItem.Name = "operationsToolStripMenuItem";
            operationsToolStripMenuItem.Size = new Size(77, 20);
            operationsToolStripMenuItem.Text = "Operations";
            // 
            // installAgentToolStripMenuItem
            // 
            installAgentToolStripMenuItem.Name = "installAgentToolStripMenuItem";
            installAgentToolStripMenuItem.Size = new Size(164, 22);
            installAgentToolStripMenuItem.Text = "Install Agent";
            installAgentToolStripMenuItem.Click += new EventHandler(installAgentToolStripMenuItem_Click);
            // 
            // forceACallToolStripMenuItem
            // 
            forceACallToolStripMenuItem.Name = "forceACallToolStripMenuItem";
            forceACallToolStripMenuItem.Size = new Size(164, 22);
            forceACallToolStripMenuItem.Text = "Force a Call";
            forceACallToolStripMenuItem.Click += new EventHandler(forceACallToolStripMenuItem_Click);
            // 
            // cleanAgentToolStripMenuItem
            // 
            cleanAgentToolStripMenuItem.Name = "cleanAgentToolStripMenuItem";
            cleanAgentToolStripMenuItem.Size = new Size(164, 22);
            cleanAgentToolStripMenuItem.Text = "Clean Agent";
            cleanAgentToolStripMenuItem.Click += new EventHandler(cleanAgentToolStripMenuItem_Click);
            // 
            // requestUnenrollToolStripMenuItem
            // 
            requestUnenrollToolStripMenuItem.Name = "requestUnenrollToolStripMenuItem";
            requestUnenrollToolStripMenuItem.Size = new Size(164, 22);
            requestUnenrollToolStripMenuItem.Text = "Request Unenroll";
            requestUnenrollToolStripMenuItem.Visible = false;
            requestUnenrollToolStripMenuItem.Click += new EventHandler(requestUnenrollToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { aboutToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new Size(44, 20);
            helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            aboutToolStripMenuItem.Size = new Size(107, 22);
            aboutToolStripMenuItem.Text = "&About";
            aboutToolStripMenuItem.Click += new EventHandler(aboutToolStripMenuItem_Click);
            // 
            // stsStrip
            // 
            stsStrip.ImageScalingSize = new Size(24, 24);
            stsStrip.Items.AddRange(new ToolStripItem[] { progBar, tsStatus, stsConnection, tsStatusAttest, tsStatusAuth, tsStatusEmulated });
            stsStrip.Location = new Point(0, 639);
            stsStrip.Name = "stsStrip";
            stsStrip.ShowItemToolTips = true;
            stsStrip.Size = new Size(784, 22);
            stsStrip.TabIndex = 1;
            stsStrip.Text = "statusStrip1";
            // 
            // progBar
            // 
            progBar.Name = "progBar";
            progBar.Size = new Size(100, 18);
            progBar.Step = 1;
            progBar.Style = ProgressBarStyle.Continuous;
            progBar.Visible = false;
            // 
            // tsStatus
            // 
            tsStatus.Name = "tsStatus";
            tsStatus.Size = new Size(491, 17);
            tsStatus.Spring = true;
            tsStatus.Text = "tsStatus";
            tsStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // stsConnection
            // 
            stsConnection.Name = "stsConnection";
            stsConnection.Size = new Size(88, 17);
            stsConnection.Text = "No Connection";
            stsConnection.ToolTipText = "Indicate if the tool can ping the server.";
            // 
            // tsStatusAttest
            // 
            tsStatusAttest.ActiveLinkColor = Color.Red;
            tsStatusAttest.ForeColor = Color.Green;
            tsStatusAttest.Name = "tsStatusAttest";
            tsStatusAttest.Size = new Size(51, 17);
            tsStatusAttest.Text = "Attested";
            // 
            // tsStatusAuth
            // 
            tsStatusAuth.ForeColor = Color.Green;
            tsStatusAuth.Name = "tsStatusAuth";
            tsStatusAuth.Size = new Size(82, 17);
            tsStatusAuth.Text = "Authenticated";
            // 
            // tsStatusEmulated
            // 
            tsStatusEmulated.Name = "tsStatusEmulated";
            tsStatusEmulated.Size = new Size(57, 17);
            tsStatusEmulated.Text = "Emulated";
            tsStatusEmulated.ToolTipText = "Source of UEFI variables - Real or Emulated.";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new Point(0, 24);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(splitContainer2);
            splitContainer1.Panel1MinSize = 540;
            splitContainer1.Panel2.Controls.Add(txtLog);
            splitContainer1.Panel2MinSize = 60;
            splitContainer1.Size = new Size(784, 615);
            splitContainer1.SplitterDistance = 540;
            splitContainer1.TabIndex = 2;
            splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.FixedPanel = FixedPanel.Panel1;
            splitContainer2.IsSplitterFixed = true;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.Panel1.BackColor = SystemColors.Control;
            splitContainer2.Panel1MinSize = 15;
            splitContainer2.Panel2.Controls.Add(tabControl);
            splitContainer2.Panel2MinSize = 20;
            splitContainer2.Size = new Size(784, 540);
            splitContainer2.SplitterDistance = 100;
            splitContainer2.TabIndex = 1;
            splitContainer2.SplitterMoved += new SplitterEventHandler(splitContainer2_SplitterMoved);
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabDashboard);
            tabControl.Controls.Add(tabFwStatus);
            tabControl.Controls.Add(tabSystem);
            tabControl.Controls.Add(tabConsole);
            tabControl.Controls.Add(tabInstallers);
            tabControl.Controls.Add(tabOptions);
            tabControl.Controls.Add(tabAuthorization);
            tabControl.Controls.Add(tabKeyManagement);
            tabControl.Controls.Add(tabLaunchApplications);
            tabControl.Controls.Add(tabAgentFiles);
            tabControl.Controls.Add(tabAblStatus);
            tabControl.Controls.Add(tabSecureLocalCommunication);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new Point(0, 0);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(784, 436);
            tabControl.TabIndex = 0;
            tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
            tabControl.Selecting += new TabControlCancelEventHandler(tabControl_Selecting);
            // 
            // tabDashboard
            // 
            tabDashboard.Controls.Add(cmbTestControlModes);
            tabDashboard.Controls.Add(chkLog);
            tabDashboard.Controls.Add(cmbTestCategories);
            tabDashboard.Controls.Add(btnLoadDefaults);
            tabDashboard.Controls.Add(btnMoveDown);
            tabDashboard.Controls.Add(btnMoveUp);
            tabDashboard.Controls.Add(btnAbort);
            tabDashboard.Controls.Add(btnSelectAll);
            tabDashboard.Controls.Add(btnRunTests);
            tabDashboard.Controls.Add(label27);
            tabDashboard.Controls.Add(lstTests);
            tabDashboard.Location = new Point(4, 24);
            tabDashboard.Name = "tabDashboard";
            tabDashboard.Size = new Size(776, 408);
            tabDashboard.TabIndex = 2;
            tabDashboard.Text = "Dashboard";
            tabDashboard.UseVisualStyleBackColor = true;
            // 
            // cmbTestControlModes
            // 
            cmbTestControlModes.FormattingEnabled = true;
            cmbTestControlModes.Items.AddRange(new object[] { "All", "Server Controlled (SC)", "Tool Controlled (TC)" });
            cmbTestControlModes.Location = new Point(362, 160);
            cmbTestControlModes.Name = "cmbTestControlModes";
            cmbTestControlModes.Size = new Size(172, 23);
            cmbTestControlModes.TabIndex = 42;
            cmbTestControlModes.Text = "Test Control Modes";
            toolTip1.SetToolTip(cmbTestControlModes, "Test Control Modes");
            cmbTestControlModes.SelectedIndexChanged += new EventHandler(cmbTestControlMode_SelectedIndexChanged);
            // 
            // chkLog
            // 
            chkLog.AutoSize = true;
            chkLog.Location = new Point(540, 162);
            chkLog.Name = "chkLog";
            chkLog.Size = new Size(46, 19);
            chkLog.TabIndex = 41;
            chkLog.Text = "Log";
            toolTip1.SetToolTip(chkLog, "If enabled, the Load Defaults button will list all test\r\ncases in the log window with their properties and\r\nreasons they are excluded.\r\n");
            chkLog.UseVisualStyleBackColor = true;
            // 
            // cmbTestCategories
            // 
            cmbTestCategories.FormattingEnabled = true;
            cmbTestCategories.Location = new Point(184, 160);
            cmbTestCategories.Name = "cmbTestCategories";
            cmbTestCategories.Size = new Size(172, 23);
            cmbTestCategories.TabIndex = 20;
            toolTip1.SetToolTip(cmbTestCategories, "Test Case Categories");
            cmbTestCategories.SelectedIndexChanged += new EventHandler(cmbTestCategories_SelectedIndexChanged);
            // 
            // btnLoadDefaults
            // 
            btnLoadDefaults.Location = new Point(87, 160);
            btnLoadDefaults.Name = "btnLoadDefaults";
            btnLoadDefaults.Size = new Size(91, 24);
            btnLoadDefaults.TabIndex = 15;
            btnLoadDefaults.Text = "Load Defaults";
            toolTip1.SetToolTip(btnLoadDefaults, resources.GetString("btnLoadDefaults.ToolTip"));
            btnLoadDefaults.UseVisualStyleBackColor = true;
            btnLoadDefaults.Click += new EventHandler(btnLoadDefaults_Click);
            // 
            // btnMoveDown
            // 
            btnMoveDown.Location = new Point(744, 57);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new Size(23, 24);
            btnMoveDown.TabIndex = 40;
            btnMoveDown.Text = "▼";
            btnMoveDown.UseVisualStyleBackColor = true;
            btnMoveDown.Click += new EventHandler(btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            btnMoveUp.Location = new Point(744, 27);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new Size(23, 24);
            btnMoveUp.TabIndex = 35;
            btnMoveUp.Text = "▲";
            btnMoveUp.UseVisualStyleBackColor = true;
            btnMoveUp.Click += new EventHandler(btnMoveUp_Click);
            // 
            // btnAbort
            // 
            btnAbort.Enabled = false;
            btnAbort.Location = new Point(592, 160);
            btnAbort.Name = "btnAbort";
            btnAbort.Size = new Size(70, 24);
            btnAbort.TabIndex = 25;
            btnAbort.Text = "Abort";
            btnAbort.UseVisualStyleBackColor = true;
            btnAbort.Click += new EventHandler(btnAbort_Click);
            // 
            // btnSelectAll
            // 
            btnSelectAll.Location = new Point(11, 160);
            btnSelectAll.Name = "btnSelectAll";
            btnSelectAll.Size = new Size(70, 24);
            btnSelectAll.TabIndex = 10;
            btnSelectAll.Text = "Select All";
            btnSelectAll.UseVisualStyleBackColor = true;
            btnSelectAll.Click += new EventHandler(btnSelectAllTests_Click);
            // 
            // btnRunTests
            // 
            btnRunTests.Enabled = false;
            btnRunTests.Location = new Point(668, 160);
            btnRunTests.Name = "btnRunTests";
            btnRunTests.Size = new Size(70, 24);
            btnRunTests.TabIndex = 30;
            btnRunTests.Text = "Run";
            btnRunTests.UseVisualStyleBackColor = true;
            btnRunTests.Click += new EventHandler(btnRunTests_Click);
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new Point(8, 9);
            label27.Name = "label27";
            label27.Size = new Size(136, 15);
            label27.TabIndex = 17;
            label27.Text = "Select Test Cases to Run:";
            // 
            // lstTests
            // 
            lstTests.AutoArrange = false;
            lstTests.CheckBoxes = true;
            lstTests.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader3, columnHeader2 });
            lstTests.GridLines = true;
            lstTests.HideSelection = false;
            lstTests.Location = new Point(11, 27);
            lstTests.MultiSelect = false;
            lstTests.Name = "lstTests";
            lstTests.ShowItemToolTips = true;
            lstTests.Size = new Size(727, 127);
            lstTests.TabIndex = 5;
            lstTests.UseCompatibleStateImageBehavior = false;
            lstTests.View = View.Details;
            lstTests.ItemChecked += new ItemCheckedEventHandler(lstTests_ItemChecked);
            lstTests.KeyDown += new KeyEventHandler(lstTests_KeyDown);
            lstTests.KeyUp += new KeyEventHandler(lstTests_KeyUp);
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Select";
            columnHeader1.Width = 128;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "Description";
            columnHeader3.Width = 535;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Result";
            // 
            // tabFwStatus
            // 
            tabFwStatus.Location = new Point(4, 22);
            tabFwStatus.Name = "tabFwStatus";
            tabFwStatus.Padding = new Padding(3);
            tabFwStatus.Size = new Size(776, 410);
            tabFwStatus.TabIndex = 0;
            tabFwStatus.Text = "Firmware";
            tabFwStatus.UseVisualStyleBackColor = true;
            // 
            // tabSystem
            // 
            tabSystem.Location = new Point(4, 22);
            tabSystem.Name = "tabSystem";
            tabSystem.Padding = new Padding(3);
            tabSystem.Size = new Size(776, 410);
            tabSystem.TabIndex = 1;
            tabSystem.Text = "System";
            tabSystem.UseVisualStyleBackColor = true;
            // 
            // tabConsole
            // 
            tabConsole.Location = new Point(4, 22);
            tabConsole.Name = "tabConsole";
            tabConsole.Size = new Size(776, 410);
            tabConsole.TabIndex = 4;
            tabConsole.Text = "Web Console";
            tabConsole.UseVisualStyleBackColor = true;
            // 
            // tabInstallers
            // 
            tabInstallers.Controls.Add(btnInstallersClose);
            tabInstallers.Controls.Add(btnAgentInstallerBrowse);
            tabInstallers.Controls.Add(label33);
            tabInstallers.Controls.Add(txtAgentInstallerPath);
            tabInstallers.Location = new Point(4, 22);
            tabInstallers.Name = "tabInstallers";
            tabInstallers.Size = new Size(776, 410);
            tabInstallers.TabIndex = 3;
            tabInstallers.Text = "Agent Installers";
            tabInstallers.UseVisualStyleBackColor = true;
            // 
            // btnInstallersClose
            // 
            btnInstallersClose.Location = new Point(673, 351);
            btnInstallersClose.Name = "btnInstallersClose";
            btnInstallersClose.Size = new Size(70, 24);
            btnInstallersClose.TabIndex = 160;
            btnInstallersClose.Text = "Close";
            btnInstallersClose.UseVisualStyleBackColor = true;
            btnInstallersClose.Click += new EventHandler(btnInstallersClose_Click);
            // 
            // btnAgentInstallerBrowse
            // 
            btnAgentInstallerBrowse.Location = new Point(673, 28);
            btnAgentInstallerBrowse.Name = "btnAgentInstallerBrowse";
            btnAgentInstallerBrowse.Size = new Size(70, 24);
            btnAgentInstallerBrowse.TabIndex = 115;
            btnAgentInstallerBrowse.Text = "Browse";
            btnAgentInstallerBrowse.UseVisualStyleBackColor = true;
            btnAgentInstallerBrowse.Click += new EventHandler(btnAgentInstallerBrowse_Click);
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new Point(8, 10);
            label33.Name = "label33";
            label33.Size = new Size(190, 15);
            label33.TabIndex = 21;
            label33.Text = "Agent Installer used by IxmeLix";
            // 
            // txtAgentInstallerPath
            // 
            txtAgentInstallerPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtAgentInstallerPath.AutoCompleteSource = AutoCompleteSource.FileSystem;
            txtAgentInstallerPath.Location = new Point(8, 28);
            txtAgentInstallerPath.Name = "txtAgentInstallerPath";
            txtAgentInstallerPath.Size = new Size(659, 23);
            txtAgentInstallerPath.TabIndex = 110;
            // 
            // tabOptions
            // 
            tabOptions.Location = new Point(4, 22);
            tabOptions.Name = "tabOptions";
            tabOptions.Size = new Size(776, 410);
            tabOptions.TabIndex = 13;
            tabOptions.Text = "Options";
            tabOptions.UseVisualStyleBackColor = true;
            // 
            // tabAuthorization
            // 
            tabAuthorization.Location = new Point(4, 22);
            tabAuthorization.Name = "tabAuthorization";
            tabAuthorization.Size = new Size(776, 410);
            tabAuthorization.TabIndex = 6;
            tabAuthorization.Text = "Authorization";
            tabAuthorization.UseVisualStyleBackColor = true;
            // 
            // tabKeyManagement
            // 
            tabKeyManagement.Location = new Point(4, 22);
            tabKeyManagement.Name = "tabKeyManagement";
            tabKeyManagement.Size = new Size(776, 410);
            tabKeyManagement.TabIndex = 8;
            tabKeyManagement.Text = "Key Management";
            tabKeyManagement.UseVisualStyleBackColor = true;
            // 
            // tabLaunchApplications
            // 
            tabLaunchApplications.Location = new Point(4, 22);
            tabLaunchApplications.Name = "tabLaunchApplications";
            tabLaunchApplications.Size = new Size(776, 410);
            tabLaunchApplications.TabIndex = 9;
            tabLaunchApplications.Text = "Launch Applications";
            tabLaunchApplications.UseVisualStyleBackColor = true;
            // 
            // tabAgentFiles
            // 
            tabAgentFiles.Location = new Point(4, 22);
            tabAgentFiles.Name = "tabAgentFiles";
            tabAgentFiles.Size = new Size(776, 410);
            tabAgentFiles.TabIndex = 12;
            tabAgentFiles.Text = "Agent Files";
            tabAgentFiles.UseVisualStyleBackColor = true;
            // 
            // tabAblStatus
            // 
            tabAblStatus.Location = new Point(4, 22);
            tabAblStatus.Name = "tabAblStatus";
            tabAblStatus.Padding = new Padding(3);
            tabAblStatus.Size = new Size(776, 410);
            tabAblStatus.TabIndex = 14;
            tabAblStatus.Text = "QuasaliaBootLoader";
            tabAblStatus.UseVisualStyleBackColor = true;
            // 
            // tabSecureLocalCommunication
            // 
            tabSecureLocalCommunication.Location = new Point(4, 22);
            tabSecureLocalCommunication.Name = "tabSecureLocalCommunication";
            tabSecureLocalCommunication.Padding = new Padding(3);
            tabSecureLocalCommunication.Size = new Size(776, 410);
            tabSecureLocalCommunication.TabIndex = 15;
            tabSecureLocalCommunication.Text = "Secure Local Communication";
            tabSecureLocalCommunication.UseVisualStyleBackColor = true;
            // 
            // txtLog
            // 
            txtLog.ContextMenuStrip = ctxMenuLog;
            txtLog.Dock = DockStyle.Fill;
            txtLog.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtLog.Location = new Point(0, 0);
            txtLog.Multiline = true;
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Vertical;
            txtLog.Size = new Size(784, 71);
            txtLog.TabIndex = 0;
            // 
            // ctxMenuLog
            // 
            ctxMenuLog.ImageScalingSize = new Size(24, 24);
            ctxMenuLog.Items.AddRange(new ToolStripItem[] { clearLogToolStripMenuItem, saveLogToolStripMenuItem });
            ctxMenuLog.Name = "ctxMenuLog";
            ctxMenuLog.Size = new Size(125, 48);
            // 
            // clearLogToolStripMenuItem
            // 
            clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
            clearLogToolStripMenuItem.Size = new Size(124, 22);
            clearLogToolStripMenuItem.Text = "Clear Log";
            clearLogToolStripMenuItem.Click += new EventHandler(clearLogToolStripMenuItem_Click);
            // 
            // saveLogToolStripMenuItem
            // 
            saveLogToolStripMenuItem.Name = "saveLogToolStripMenuItem";
            saveLogToolStripMenuItem.Size = new Size(124, 22);
            saveLogToolStripMenuItem.Text = "Save Log";
            saveLogToolStripMenuItem.Click += new EventHandler(saveLogToolStripMenuItem_Click);
            // 
            // tmrRefresh
            // 
            tmrRefresh.Interval = 2000;
            tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);
            // 
            // dlgOpenFile
            // 
            dlgOpenFile.FileName = "openFileDialog1";
            // 
            // tmrCheckConnection
            // 
            tmrCheckConnection.Interval = 60000;
            tmrCheckConnection.Tick += new EventHandler(tmrCheckConnection_Tick);
            // 
            // toolTip1
            // 
            toolTip1.IsBalloon = true;
            // 
            // Main
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 661);
            Controls.Add(splitContainer1);
            Controls.Add(stsStrip);
            Controls.Add(mnuStrip);
            DoubleBuffered = true;
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            KeyPreview = true;
            MainMenuStrip = mnuStrip;
            MinimumSize = new Size(800, 700);
            Name = "Main";
            StartPosition = FormStartPosition.Manual;
            Text = "Fabrikam Persistence Validation Tool";
            FormClosing += new FormClosingEventHandler(Main_FormClosing);
            Load += new EventHandler(Main_Load);
            Shown += new EventHandler(Main_Shown);
            ResizeEnd += new EventHandler(Main_ResizeEnd);
            KeyUp += new KeyEventHandler(Main_KeyUp);
            mnuStrip.ResumeLayout(false);
            mnuStrip.PerformLayout();
            stsStrip.ResumeLayout(false);
            stsStrip.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            tabDashboard.ResumeLayout(false);
            tabDashboard.PerformLayout();
            tabInstallers.ResumeLayout(false);
            tabInstallers.PerformLayout();
            ctxMenuLog.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
