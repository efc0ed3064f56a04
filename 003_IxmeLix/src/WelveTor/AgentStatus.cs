using System;
using System.Linq;
using ServerEmulator2;
using System.Windows.Forms;
using System.Drawing;
using System.ServiceProcess;

namespace WelveTor
{
    public partial class AgentStatus : System.Windows.Forms.UserControl
    {
        private bool AlreadyDisplayedTheWarning = false;
        /// <summary>
        /// Set by the caller to end ForceAgentCall's wait with CallAborted.
        /// </summary>
        public bool Aborted = false;
        public bool InCall = false;
        private ServerEmulator2.FwStatus FwStatusControl;
        public static event EventHandler OnEsnUpdate;
        public event EventHandler OnAgentGoIdle;
        public event EventHandler OnAgentStartCall;
        public event EventHandler OnAgentInCallProgress;
        public event EventHandler OnAgentCallFail;
        public string PersistenceStatus
        {
            get
            {
                // Every read refreshes the persistence labels and can show a message box.
                UpdatePersistenceVersion();
                return lblDashPerStatus.Text;
            }
        }
        private TimeSpan CallStartTime;
        public AgentApi.StatusCode AgentCallStatus;
        private bool GetAgentStatusBusy = false;
        private AgentApi.StatusCode prevAgentCallStatus;

        #region Properties
        private void DeviceEsn_Callback(string value)
        {
            DeviceEsn = value;
        }

        public string DeviceEsn
        {
            get => txtDashEsn.Text;
            set
            {
                // The setter can be reached from non-UI threads (the ESN callback, firmware
                // updates), so it re-enters itself on the UI thread.
                if (InvokeRequired) { Invoke(new Action<string>(DeviceEsn_Callback), new object[] { value }); return; }
                // An unchanged value neither raises OnEsnUpdate again nor redoes the firmware
                // comparison.
                if (txtDashEsn.Text == value) return;
                txtDashEsn.Text = value;
                // The static event fires with a null sender, and only for a real value, never for
                // empty or the "..." placeholder.
                if (value != "..." && value != "") OnEsnUpdate?.Invoke(null, null);

                if (FwStatusControl.VariablesEmulated) { lblDashEsnNotes.Text = ""; return; }    // If in emulation mode, ESN does not have to agree with emulated Fw.
                if (FwStatusControl.SecureInterfaceSupported && FwStatusControl.UefiCompliant && FwStatusControl.QuasaliaStatus_Activated)
                {
                    if (txtDashEsn.Text != FwStatusControl.DeviceESN)
                    {
                        lblDashEsnNotes.ForeColor = Color.Red;
                        lblDashEsnNotes.Text = "Does not match Firmware ESN: " + FwStatusControl.DeviceESN;
                    }
                    else
                    {
                        lblDashEsnNotes.ForeColor = Color.Green;
                        lblDashEsnNotes.Text = "Matches FW ESN: " + FwStatusControl.DeviceESN;
                    }
                }
                else
                {
                    lblDashEsnNotes.ForeColor = Color.Black;
                    lblDashEsnNotes.Text = "";
                }
            }
        }
        
        public bool Pers1Supported
        {
            get
            {
                if (FwStatusControl.VariablesEmulated) return false;
                return AgentApi.GetPers1Supported();
            }
        }
        public int PersistenceGeneration
        {
            get
            {
                // Persistence 1.0 support is queried even when 2.x wins, so that having both
                // exposed can be warned about. The warning is shown once per control.
                bool old = Pers1Supported;
                if (FwStatusControl.SecureInterfaceSupported && FwStatusControl.UefiCompliant)
                {
                    if (old && !AlreadyDisplayedTheWarning)
                    {
                        QuasaliaUtil.Msg.Warning("Both Persistence 2.x and 1.0 interfaces are exposed", "Warning", MessageBoxButtons.OK);
                        AlreadyDisplayedTheWarning = true;
                    }
                    return 2;
                }
                else if (old) return 1;
                return 0;
            }
        }
        #endregion

        #region Constructor
        public AgentStatus(ServerEmulator2.FwStatus fwStatusControl)
        {
            InitializeComponent(); 
            FwStatusControl = fwStatusControl; FwStatusControl.OnUpdateVars += FwStatusControl_OnUpdateVars;
            // Clears the placeholder texts set by the designer.
            lblDashEsnNotes.Text = lblDashPerStatusNotes.Text = lblDashPerStatus.Text = txtDashEsn.Text = lblRpcnetpStatus.Text = lblRpcnetStatus.Text = lblAgentStatus.Text = txtRpcnetpPath.Text = txtRpcnetPath.Text = lblAgentStatusNotes.Text = "";
        }

        private void FwStatusControl_OnUpdateVars(object sender, EventArgs e)
        {
            UpdatePersistenceVersion();
            DeviceEsn = FwStatusControl.DeviceESN;
        }
        #endregion

        #region Service and Persistence Availability
        public void UpdateServiceStatus()
        {
            lblRpcnetpStatus.Text = Helper.CheckService("rpcnetp");
            lblRpcnetStatus.Text = Helper.CheckService("rpcnet");
            txtRpcnetpPath.Text = Helper.CheckServiceFilePath("rpcnetp");
            txtRpcnetPath.Text = Helper.CheckServiceFilePath("rpcnet");
        }
        public void UpdatePersistenceVersion()
        {
            int gen;
            // On failure the labels keep their previous contents.
            try { gen = PersistenceGeneration; }
            catch (Exception ex) { QuasaliaUtil.Msg.Error(ex.Message, "Exception while getting Persistence version"); return; }
            lblDashPerStatus.ForeColor = Color.Black;
            switch (gen)
            {
                case 1:     // 1.0
                    lblDashPerStatusNotes.ForeColor = Color.Red;
                    lblDashPerStatusNotes.Text = "Persistence 1.0 detected";
                    try
                    {
                        AgentApi.PersStatus perStatus = AgentApi.GetPers1Status();
                        switch (perStatus)
                        {
                            // Activated with or without verified persistence is shown as Activated.
                            case AgentApi.PersStatus.CTSTATUS_ENABLED:
                            case AgentApi.PersStatus.CTSTATUS_ACTIVATED:
                                lblDashPerStatus.Text = "Activated";
                                break;
                            case AgentApi.PersStatus.CTSTATUS_DEACTIVATED:
                            case AgentApi.PersStatus.CTSTATUS_DISABLED:
                                lblDashPerStatus.Text = "NOT Activated";
                                break;
                            default:
                                lblDashPerStatus.ForeColor = Color.Red;
                                lblDashPerStatus.Text = "Unknown";
                                break;
                        }
                    }
                    catch (Exception ex) { QuasaliaUtil.Msg.Error(ex.Message, "Exception"); };
                    break;
                case 2:     // 2.x
                    lblDashPerStatusNotes.ForeColor = Color.Green;
                    lblDashPerStatusNotes.Text = "Persistence 2.x detected";
                    // For 2.x, activation is read from the firmware variables, not from the agent.
                    if (FwStatusControl.QuasaliaStatus_Activated) lblDashPerStatus.Text = "Activated";
                    else lblDashPerStatus.Text = "NOT Activated";
                    break;
                // lblDashPerStatus keeps its previous text here; only the notes change.
                default:    // 0
                    lblDashPerStatusNotes.ForeColor = Color.Red;
                    lblDashPerStatusNotes.Text = "NO Persistence detected";
                    break;
            }
        }
        #endregion

        #region Calling
        public void GetAgentStatus()
        {
            // When rpcnet is not running, no query is made and the status is set to Idle at once.
            if (!(Helper.CheckService("rpcnet") == "Running"))
            {
                AgentCallStatus = AgentApi.StatusCode.Idle;
                return;
            }
            // Set on the UI thread and cleared on the pool thread once AgentCallStatus holds the
            // new value.
            GetAgentStatusBusy = true;
            System.Threading.Tasks.Task.Run(() =>
            {
                AgentCallStatus = AgentApi.IsAgentInCall();
                GetAgentStatusBusy = false;
            });
        }
        
        public AgentApi.StatusCode ForceAgentCall(double timeOutMs = 0)
        {
            if (InCall || AgentApi.IsAgentInCall() == AgentApi.StatusCode.InCall) 
            {
                // If a call is already running and a timeout is given, no new call is started and
                // this falls through to wait on the existing call.
                if (timeOutMs <= 0) return AgentApi.StatusCode.InCall;
            }
            else
            {
                AgentApi.StatusCode status = AgentApi.AgentStartCall();
                switch (status)
                {
                    // Message boxes appear only when timeOutMs is exactly 0. With a timeout the
                    // caller gets the status code with no box shown.
                    case AgentApi.StatusCode.NoAdminRights: if (timeOutMs == 0) QuasaliaUtil.Msg.Error("Caller does not have admin rights", "ForceAgentCall Error"); break;
                    case AgentApi.StatusCode.NotRunning: DeviceEsn = ""; if (timeOutMs == 0) QuasaliaUtil.Msg.Error("Agent is not running", "ForceAgentCall Error"); break;
                    case AgentApi.StatusCode.ConnectionFailed: if (timeOutMs == 0) QuasaliaUtil.Msg.Error("Agent connection failed", "ForceAgentCall Error"); break;
                    case AgentApi.StatusCode.InCall: break;
                    default: if (timeOutMs == 0) QuasaliaUtil.Msg.Error("Unknown error", "ForceAgentCall Error"); break;
                }
                if (status != AgentApi.StatusCode.InCall) return status;

                TimeSpan StartTime = DateTime.Now.TimeOfDay;
                // InCall is set only by UpdateAgentStatus, so this wait depends on the message
                // pump letting that poll run between sleeps. If the poll never sees the call
                // start, the wait gives up after 2000 ms with CallStartTimeout.
                while (!InCall)
                {
                    if ((DateTime.Now.TimeOfDay - StartTime).TotalMilliseconds > 2000)
                    {
                        return AgentApi.StatusCode.CallStartTimeout;
                    }
                    Application.DoEvents(); System.Threading.Thread.Sleep(200);
                }
            }

            while (timeOutMs > 0 && InCall)
            {
                if (Aborted)
                {
                    return AgentApi.StatusCode.CallAborted;
                }
                if (Helper.CheckService("rpcnet") != "Running")
                {
                    DeviceEsn = ""; return AgentApi.StatusCode.NotRunning;
                }
                // CallStartTime is stamped by UpdateAgentStatus when it catches the call start, so
                // the timeout counts from when the call was seen, not from when ForceAgentCall was
                // entered.
                if ((DateTime.Now.TimeOfDay - CallStartTime).TotalMilliseconds > timeOutMs)
                {
                    return AgentApi.StatusCode.CallTimeout;
                }
                Application.DoEvents(); System.Threading.Thread.Sleep(300);
            }
            // Reached when the call ends (InCall cleared) or when no wait was asked for. Returns
            // the last status polled in the background, not a fresh query.
            return AgentCallStatus;
        }

        public void UpdateAgentStatus(ToolStripProgressBar progBar)
        {
            // Each pass shows the result of the query started by the previous pass and then starts
            // the next one at the end. While that query is still pending, the pass is skipped so
            // only one query runs at a time.
            if (GetAgentStatusBusy) return;
            // catch a call starting
            if ((int)prevAgentCallStatus <= 0 && AgentCallStatus == AgentApi.StatusCode.InCall) 
            { 
                InCall = true; 
                progBar.Visible = true; 
                progBar.Maximum = 100; progBar.Step = 1;
                CallStartTime = DateTime.Now.TimeOfDay;
                OnAgentStartCall?.Invoke(null, null);
            }
            prevAgentCallStatus = AgentCallStatus;
            if (InCall && AgentCallStatus != AgentApi.StatusCode.InCall) progBar.PerformStep();
            lblAgentStatusNotes.Text = "";
            switch (AgentCallStatus)
            {
                case AgentApi.StatusCode.Idle:
                    lblAgentStatus.Text = "Idle";
                    lblAgentStatus.ForeColor = Color.Black;
                    // OnAgentGoIdle receives the call duration as its sender, for example "1534
                    // ms".
                    if (InCall) { InCall = false; progBar.Value = 0; progBar.Visible = false; OnAgentGoIdle?.Invoke(Helper.GetInterval(CallStartTime), null); }
                    break;
                case AgentApi.StatusCode.InCall:
                    lblAgentStatus.Text = "Calling...";
                    lblAgentStatus.ForeColor = Color.Green;
                    if (InCall)
                    {
                        // The call length is unknown, so the bar wraps from 100 back to 0 and
                        // keeps cycling in steps of 1.
                        if (progBar.Value > 99) progBar.Value = 0;
                        progBar.PerformStep();
                        OnAgentInCallProgress?.Invoke(null, null);
                    }
                    break;
                case AgentApi.StatusCode.NoAdminRights:
                    lblAgentStatus.Text = "No admin rights";
                    lblAgentStatus.ForeColor = Color.Red;
                    break;
                case AgentApi.StatusCode.NotRunning:
                    if (lblRpcnetpStatus.Text == "Running") lblAgentStatusNotes.Text = "Persistence Agent is running";
                    else lblAgentStatus.Text = "Agent is not running";
                    lblAgentStatus.ForeColor = Color.Red;
                    DeviceEsn = "";
                    break;
                case AgentApi.StatusCode.ConnectionFailed:
                    lblAgentStatus.Text = "Agent connection failed";
                    lblAgentStatus.ForeColor = Color.Red;
                    break;
                case AgentApi.StatusCode.CannotGetStatus:
                    lblAgentStatus.Text = "Cannot retrieve status";
                    lblAgentStatus.ForeColor = Color.Red;
                    break;
                default:
                    lblAgentStatus.Text = "Unknown";
                    lblAgentStatus.ForeColor = Color.Gray;
                    break;
            }

            // Negative status values are treated as a failed call: the progress bar is reset and
            // OnAgentCallFail gets the label text as its sender.
            if (InCall && (int)AgentCallStatus < 0) 
            { 
                InCall = false; 
                progBar.Value = 0; 
                progBar.Visible = false; 
                OnAgentCallFail?.Invoke(lblAgentStatus.Text, null); 
            }

            GetAgentStatus();
        }

        private void GetEsnCallcack(string esn)
        {
            if (InvokeRequired) { Invoke(new Action<string>(GetEsnCallcack), new object[] { esn }); return; }
            DeviceEsn = esn;
        }
        public void UpdateAgentEsn(double timeOutMs = 0)
        {
            // The ESN is cleared first, so a length of 20 can only come from this request's
            // callback.
            DeviceEsn = "";
            if (Helper.CheckService("rpcnet") != "Running") { DeviceEsn = ""; return; }
            AgentApi.GetEsn(new Action<string>(GetEsnCallcack));

            TimeSpan StartTime = DateTime.Now.TimeOfDay;
            // The loop pumps messages so the callback's Invoke can reach the UI thread. For
            // example, a 3000 ms timeout gives about 15 checks at 200 ms each. With timeOutMs 0
            // the ESN is cleared straight away, though the callback may still fill it in later.
            while (timeOutMs > 0)
            {
                if ((DateTime.Now.TimeOfDay - StartTime).TotalMilliseconds > timeOutMs) return;
                Application.DoEvents(); System.Threading.Thread.Sleep(200);
                // Only a value of exactly 20 characters counts as a complete ESN; anything else is
                // cleared when the timeout runs out.
                if (DeviceEsn.Length == 20) return;
            }
            DeviceEsn = "";
        }

        #endregion

        
    }

    public static class Helper 
    {
        public static async System.Threading.Tasks.Task<bool> RemoveService(string name, string path = null, Func<bool> cbAborted = null)
        {
            string status = CheckService(name);
            // A missing or stopped service goes straight to file and registry removal.
            if (status == "Not found" || status == "Stopped") return await DeleteServiceFile(name, cbAborted);
            else
            {
                QuasaliaUtil.Log.New("Service: {0} is '{1}'", name, status);
                using (ServiceController sc = new ServiceController(name))
                {
                    if (sc != null)
                    {
                        // try 10 times
                        for (int i = 0; i < 10; i++)
                        {
                            if (cbAborted?.Invoke() == true) return false;
                            try { sc.Stop(); }
                            catch { }
                            await System.Threading.Tasks.Task.Delay(1000);
                            status = CheckService(name);
                            QuasaliaUtil.Log.New("Service: {0} is: {1}", name, status);
                            if (status == "Stopped") break;
                        }                        
                    }
                }
                await System.Threading.Tasks.Task.Delay(1000);
                if (path == null) return await DeleteServiceFile(name, cbAborted);
                else return await DeleteServiceFile(path, cbAborted);
            }
        }
        public static string CheckService(string name)
        {
            string retVal = "";
            bool svcExist = false;
            //enumerate all services
            try
            {
                // The name is matched case-insensitively. A failure to enumerate returns "No
                // service", which is kept apart from "Not found".
                foreach (ServiceController s in ServiceController.GetServices())
                    if (s.ServiceName.ToLower() == name.ToLower()) { svcExist = true; break; }
            }
            catch (Exception) { return "No service"; }
            //check if the service exists/is installed on this machine
            if (!svcExist) return "Not found";

            using (ServiceController sc = new ServiceController(name))
            {
                try
                {
                    switch (sc.Status)
                    {
                        case ServiceControllerStatus.Running:
                            retVal = "Running";
                            break;
                        case ServiceControllerStatus.Stopped:
                            retVal = "Stopped";
                            break;
                        case ServiceControllerStatus.Paused:
                            retVal = "Paused";
                            break;
                        case ServiceControllerStatus.StopPending:
                            retVal = "Stopping";
                            break;
                        case ServiceControllerStatus.StartPending:
                            retVal = "Starting";
                            break;
                        // Covers ContinuePending and PausePending.
                        default:
                            retVal = "Status Changing";
                            break;
                    }
                }
                catch
                {
                    retVal = "Cannot obtain status";
                }
            }            
            return retVal;
        }
        public static async System.Threading.Tasks.Task<bool> DeleteFile(string path, Func<bool> cbAborted = null)
        {
            // A rooted path is deleted as given. Any other name is looked up in the system
            // folders.
            if (System.IO.Path.IsPathRooted(path)) 
                return await DeleteSingleFile(path, cbAborted);
            var paths = new System.Collections.Generic.List<string>();
            // With no extension, both .exe and .dll are tried, so "rpcnet" gives six candidate
            // paths.
            if (String.IsNullOrEmpty(System.IO.Path.GetExtension(path)))
            {
                paths.Add(System.IO.Path.Combine(@"C:\Windows\System32", (path + ".exe")));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysWOW64", (path + ".exe")));
                // From a 32-bit process on 64-bit Windows, System32 is redirected to SysWOW64, and
                // SysNative reaches the real System32.
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysNative", (path + ".exe")));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\System32", (path + ".dll")));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysWOW64", (path + ".dll")));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysNative", (path + ".dll")));
            }
            else
            {
                paths.Add(System.IO.Path.Combine(@"C:\Windows\System32", path));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysWOW64", path));
                paths.Add(System.IO.Path.Combine(@"C:\Windows\SysNative", path));
            }
            bool ret = true;
            foreach (var p in paths) { ret = await DeleteSingleFile(p, cbAborted); }
            return ret;
        }
        private static async System.Threading.Tasks.Task<bool> DeleteSingleFile(string path, Func<bool> cbAborted = null)
        {
            // A file that does not exist counts as deleted.
            if (!System.IO.File.Exists(path)) return true; // already deleted
            System.IO.FileInfo file = new System.IO.FileInfo(path);
            // Normal attributes clear read-only, which would otherwise make Delete fail.
            if (file != null) file.Attributes = System.IO.FileAttributes.Normal;
            // Up to 10 tries, 1 s apart, with the abort callback checked before each try.
            for (int i = 0; i < 10; i++)
            {
                if (cbAborted != null && cbAborted()) return false; // abort cleanup
                QuasaliaUtil.Log.New("Deleting file: {0}... ", path);
                try { System.IO.File.Delete(path); QuasaliaUtil.Log.Add("Done\r\n"); return true; }
                catch (Exception ex) { QuasaliaUtil.Log.Add(ex.Message + "\r\n"); }
                await System.Threading.Tasks.Task.Delay(1000);
            }
            return false;
        }
        public static async System.Threading.Tasks.Task<bool> DeleteServiceFile(string name, Func<bool> cbAborted = null)
        {
            // The file goes first. If it cannot be deleted, the registry key is left in place.
            if (!await DeleteFile(name, cbAborted)) return false;
            string regKey = @"SYSTEM\CurrentControlSet\Services";
            try
            {
                // The key is opened for writing, which needs admin rights; an exception returns
                // false. A missing Services key or subkey counts as success.
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey, true) is Microsoft.Win32.RegistryKey key)
                {
                    // Contains on the subkey names is a case-sensitive match.
                    if (key.GetSubKeyNames().Contains(name))
                    {
                        key.DeleteSubKeyTree(name);
                        return true;
                    }
                    else return true;
                }
            }
            catch (Exception) { return false; }
            return true;
        }
        public static string CheckServiceFilePath(string name)
        {
            var path64 = System.IO.Path.Combine(@"C:\Windows\System32", (name + ".exe"));
            var path32 = System.IO.Path.Combine(@"C:\Windows\SysWOW64", (name + ".exe"));
            var pathNative = System.IO.Path.Combine(@"C:\Windows\SysNative", (name + ".exe"));
            // Checked in the order System32, SysWOW64, SysNative, and only for .exe. Returns empty
            // when none exists.
            if (System.IO.File.Exists(path64)) return path64;
            if (System.IO.File.Exists(path32)) return path32;
            if (System.IO.File.Exists(pathNative)) return pathNative;
            return "";
        }
        /// <summary>
        /// Truncated to whole milliseconds, for example 1534.9 gives "1534 ms".
        /// </summary>
        public static string GetInterval(TimeSpan prevTime) { return ((int)(DateTime.Now.TimeOfDay - prevTime).TotalMilliseconds).ToString() + " ms"; }
        /// <summary>
        /// Also moves prevTime to now, so repeated calls give lap times.
        /// </summary>
        public static string GetInterval(ref TimeSpan prevTime)
        {
            var now = DateTime.Now.TimeOfDay;
            var retVal = (now - prevTime).TotalMilliseconds;
            prevTime = now;
            return ((int)retVal).ToString() + " ms";
        }
    }
}
