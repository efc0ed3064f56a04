/*
 * Drives a device under test for the test cases: it holds the UI hooks, the firmware-status and
 * agent-status controls, and the abort flag that TestCaseTemplate reads and writes. The
 * constructor subscribes to the agent's in-call progress event, and on that event the engine asks
 * the UI for a reboot at most once per forced call when the server has written one of the two
 * mailbox variables, saving a parsed summary to app settings. Other members check persistence
 * state, pair status-bar operations, remove the agent and its services, force agent calls, block
 * with a progress bar and check firmware results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text;
using QuasaliaUtil;
using WelveTor;
using DrasaNia;
using CydaVan;
using ServerEmulator2;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace IxmeLix
{
    public class TestEngine
    {
        public TimeSpan testResumeTime;
        private String CurrentOperation;

        /// <summary>
        /// Never null after construction: a missing UI is replaced by NullTestEngineUI.
        /// </summary>
        internal ITestEngineUI _ui;
        public FwStatus FwStatusControl;
        public AgentStatus AgentStatusControl;
        private bool _aborted;
        /// <summary>
        /// Allows one mailbox-triggered reboot; cleared after the reboot request and set again by
        /// each ForceAgentCall.
        /// </summary>
        private bool RequestRebootOnMailbox = true;
        /// <summary>
        /// Service names mapped to executable paths; DeleteAgent passes each pair to
        /// Helper.RemoveService when the program data directory exists.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> QuasaliaServices = new Dictionary<string, string>() {
                { "Ctes Manager", @"C:\ProgramData\CTES\Ctes.exe" },
                { "ProviderHost", @"C:\ProgramData\CTES\ProviderHost.exe" },
                { "CtesHostSvc", @"C:\ProgramData\CTES\Components\SVC\CtesHostSvc.exe" },
                { "rpchdp", @"C:\ProgramData\CTES\Components\HDP\CtHWiPrvService.exe" },
                { "rpcdlp", @"C:\ProgramData\CTES\Components\DARAgent\CSDARAgent.exe" },
                { "rpcsdp", @"C:\ProgramData\CTES\Components\SDP\SingClientService.exe" },
                { "QuasaliaSngSvc", @"C:\ProgramData\CTES\Components\SNG\QuasaliaSngSvc.exe" },
                { "QuasaliaCdcSvc", @"C:\ProgramData\CTES\Components\CDC\pluggablesvc.exe" },
                { "QuasaliaSvcHost", @"C:\WINDOWS\SysWOW64\QuasaliaSvcHost_.exe" },
                { "CtesDurSvc", @"C:\ProgramData\CTES\Components\DUR\CtesDurSvc.exe" },
                { "ctgeosvc", @"C:\ProgramData\CTES\Components\GEO\CtGeoSvc.exe" },
                { "ctrarsvc", @"C:\ProgramData\CTES\Components\RAR\CtRarSvc.exe" },
                { "WMASvc", @"C:\ProgramData\CTES\Components\WMA\WMAService.exe" },
                { "", @"C:\ProgramData\Absolute\SNG\SngUsgMon.exe" }
        };



        public TestEngine(AgentStatus agentStatusControl, FwStatus fwStatusControl, ITestEngineUI ui = null)
        {
            _ui = ui ?? new NullTestEngineUI();
            FwStatusControl = fwStatusControl;
            AgentStatusControl = agentStatusControl;
            // Because of this subscription the mailbox checks run on every in-call progress event
            // the agent raises.
            AgentStatusControl.OnAgentInCallProgress += new EventHandler(AgentStatusControl_OnAgentInCallProgress);
        }

        private void AgentStatusControl_OnAgentInCallProgress(object sender, EventArgs e)
        {
            // If we haven't reboot the device, and the MessageMailbox has been written, reboot
            if (FwStatusControl.AuthKeyMailboxSet  && RequestRebootOnMailbox)
            {
                // Checked ahead of MessageMailbox, so with both set only this mailbox's summary is
                // logged and saved before the reboot request.
                QuasaliaUtil.Log.New("Server updated AuthKeyMailbox.\r\n");
                QuasaliaUtil.Log.New(GetAuthKeyMailboxInfo());
                _ui.Reboot();
                // Cleared after the UI reboot request, so later progress events in the same call
                // do not ask again.
                RequestRebootOnMailbox = false;
            }
            else if (FwStatusControl.MessageMailboxSet && RequestRebootOnMailbox)
            {
                QuasaliaUtil.Log.New("Server updated MessageMailbox.");
                QuasaliaUtil.Log.New(GetMessageMailboxInfo());
                _ui.Reboot();
                RequestRebootOnMailbox = false;
            }
        }

        private string GetAuthKeyMailboxInfo()
        {

            byte[] AuthKeyMailbox = VarEmu.ReadVariable("AuthKeyMailbox", QuasaliaStatus2.VariableGuid);
            AuthBlob authBlob = new AuthBlob();
            // Parse output gets a four-space indent and is cut at its first blank line; e.g.
            // "a\r\nb\r\n\r\nc" keeps "    a\r\nb".
            string authKeyMailboxInfo = "    " + authBlob.Parse(AuthKeyMailbox); // get information from SECMSG structure

            // strip out unused stuff after
            int index = authKeyMailboxInfo.IndexOf("\r\n\r\n");
            // Because of the indent a match is found at index 4 or later, so the > 0 test cuts on
            // any match.
            if (index > 0)
            {
                authKeyMailboxInfo = authKeyMailboxInfo.Substring(0, index);
            }
            // Saved under LastReceivedMsg, which TestCaseTemplate.GetLastReceivedMsg reads back.
            RegKey.SaveAppSetting("LastReceivedMsg", authKeyMailboxInfo);
            return authKeyMailboxInfo;
        }
        private string GetMessageMailboxInfo()
        {

            // Mirrors GetAuthKeyMailboxInfo but reads MessageMailbox and parses it with SecMsg;
            // both overwrite the same LastReceivedMsg setting.
            byte[] MessageMailbox = VarEmu.ReadVariable("MessageMailbox", QuasaliaStatus2.VariableGuid);
            SecMsg secmsg = new SecMsg(null);
            string msgMailboxInfo = "    " + secmsg.Parse(MessageMailbox); // get information from SECMSG structure

            // strip out unused stuff after
            int index = msgMailboxInfo.IndexOf("\r\n\r\n");
            if (index > 0)
            {
                msgMailboxInfo = msgMailboxInfo.Substring(0, index);
            }
            RegKey.SaveAppSetting("LastReceivedMsg", msgMailboxInfo);
            return msgMailboxInfo;
        }

        public bool Aborted
        {
            get { return _aborted; }
            // The null check lets the flag be set even without an agent-status control.
            set { _aborted = value; if (AgentStatusControl != null) AgentStatusControl.Aborted = value; }
        }
        public bool InCall
        {
            get { return AgentStatusControl.InCall; }
        }
        public int RebootCount
        {
            // Kept in app settings rather than a field; the cast expects the stored value to be an
            // int.
            get { return (int)RegKey.LoadAppSetting("RebootCount", 0); }
            set { RegKey.SaveAppSetting("RebootCount", value); }
        }
        public bool PersistenceActivated
        {
            get
            {
                if (AgentStatusControl.PersistenceStatus == "Activated") return true;
                else return false;
            }
        }
        /// <summary>
        /// isOffline skips the service and file checks, while persistence must be not Activated
        /// either way; each failing check appends text, and any text means Fail.
        /// </summary>
        public bool IsPersistenceClean(bool isOffline)
        {
            String message = "";
            Log.New("Checking Persistence clean status... ");
            if (isOffline == false) //online
            {
                if (Helper.CheckService("rpcnet") == "Running")
                    message += " Rpcnet service is Running";
                if (Helper.CheckService("rpcnetp") == "Running")
                    message += " Rpcnetp service is Running";
                string rpcnet_file_path;
                string rpcnetp_file_path;
                rpcnet_file_path = Helper.CheckServiceFilePath("rpcnet");
                if (!string.IsNullOrEmpty(rpcnet_file_path))
                    message += " " + rpcnet_file_path + " file exists";
                rpcnetp_file_path = Helper.CheckServiceFilePath("rpcnetp");
                if (!string.IsNullOrEmpty(rpcnetp_file_path))
                    message += " " + rpcnetp_file_path + " file exists";
            }
            if (PersistenceActivated)
                message += " Persistence is activated";
            if (!string.IsNullOrEmpty(message))
            {
                Log.Add(message + " - Fail\r\n");
                return false;
            }
            else
            {
                Log.Add("Pass\r\n");
                return true;
            }
        }
        /// <summary>
        /// The reverse test of IsPersistenceClean: persistence must be Activated and, when online,
        /// rpcnet must be Running.
        /// </summary>
        public bool IsPersistenceHealthy(bool isOffline)
        {
            String message = "";
            Log.New("Checking Persistence health status... ");
            if (!PersistenceActivated)
                message += " Device is not Activated";
            if (isOffline == false)    // in offline mode, rpcnet is not present
                if (Helper.CheckService("rpcnet") != "Running")
                    message += " Rpcnet service is not Running";
            if (!string.IsNullOrEmpty(message))
            {
                Log.Add(message + " - Fail\r\n");
                return false;
            }
            else
            {
                Log.Add("Pass\r\n");
                return true;
            }
        }
        public void OperationBegin(String text, params object[] p)
        {
            StringBuilder sb = new StringBuilder();
            // text is a composite format string, so literal braces in it need doubling.
            text = sb.AppendFormat(text, p).ToString();
            _ui.ProgressValue = 0;
            _ui.ProgressVisible = true;
            _ui.SetStatus(text);
            // Kept for the default completion line written by OperationEnd.
            CurrentOperation = text;
            Log.New(text);
            _ui.DoEvents();
        }
        public void OperationEnd(String text = "")
        {
            _ui.DoEvents();
            _ui.SetStatus("");
            // Empty text logs "<operation> complete" through Log.New; otherwise the given text
            // goes through Log.Add after a space.
            if (string.IsNullOrEmpty(text))
                Log.New("{0} complete\r\n", CurrentOperation);
            else
                Log.Add(" " + text);
            CurrentOperation = "";
            _ui.ProgressVisible = false;
            _ui.ProgressValue = 0;
        }

        public async Task<bool> DeleteAgent()
        {
            // In emulated mode nothing is removed and true is returned.
            if (VarEmu.VariablesEmulated)
            {
                Log.New("No need to delete agent in emulated mode.");
                return true;
            }
            Log.New("Remove Agent\r\n");
            Log.Indent++;
            // Services are stopped and removed before their files are deleted, each removal taking
            // an abort callback.
            await Helper.RemoveService("rpcnetp", null, () => { return Aborted; });
            await Helper.RemoveService("rpcnet", null, () => { return Aborted; });

            foreach (var file in AgentFiles.FileList)
            {
                // An abort returns false after undoing the indent, leaving the remaining files,
                // services and directory in place.
                if (Aborted) { Log.Indent--; Log.New("Aborted"); return false; }
                await Helper.DeleteFile(file, () => { return Aborted; });
            }

            if (Directory.Exists(@"C:\ProgramData\CTES"))
            {
                foreach (var serv in QuasaliaServices.Keys)
                {
                    if (Aborted) { Log.Indent--; Log.New("Aborted"); return false; }
                    // A failed removal is logged and the loop goes on to the next service.
                    if (!await Helper.RemoveService(serv, QuasaliaServices[serv], () => { return Aborted; }))
                    {
                        Log.New("Could not remove {0}\r\n", serv);
                    }
                }
                Log.New("Removing CTES directory... ");
                try
                {
                    // A failed delete is logged as Failed, but the method still returns true.
                    Directory.Delete(@"C:\ProgramData\CTES", true);
                    Log.Add("Done\r\n");
                }
                catch { Log.Add("Failed\r\n"); }
            }
            // The ESN is cleared only when the removal ran to the end without an abort.
            AgentStatusControl.DeviceEsn = "";
            Log.Indent--;
            Log.New("Remove Agent complete\r\n");
            return true;
        }
        public AgentApi.StatusCode ForceAgentCall(double timeOutMs = 0)
        {
            // An offline UI stops here with a dialog and NetworkOffline, before the agent is asked
            // and before the reboot flag is set again.
            if (!_ui.IsNetworkOnline)
            {
                Msg.Error("Device must be connected to Internet", "Error", MessageBoxButtons.OK);
                return AgentApi.StatusCode.NetworkOffline;
            }
            RequestRebootOnMailbox = true;
            AgentApi.StatusCode status = AgentStatusControl.ForceAgentCall(timeOutMs);
            // A timeout of 0 only starts the call, so InCall is the expected result. A positive
            // timeout expects Idle, the call having ended. Anything else is logged.
            if ((timeOutMs > 0 && status != AgentApi.StatusCode.Idle) || (timeOutMs == 0 && status != AgentApi.StatusCode.InCall))
                Log.New("Agent returned: {0}", status);
            return status;
        }
        public void Delay(int delayMs)
        {
            // Blocks the calling thread with Sleep, pumping UI messages through DoEvents on each
            // 100 ms step.
            if (_ui.FormClosing) return;
            _ui.ProgressValue = 0;
            int stepMs = 100;
            // Milliseconds per progress unit, at least 1; e.g. delayMs 5000 with ProgressMax 100
            // gives 50, so 2500 ms in the bar reads 50, and values past ProgressMax are clamped.
            int delayMsPerStep = Math.Max(1, delayMs / Math.Max(1, _ui.ProgressMax));
            var timeBeforeDelay = DateTime.Now;

            var timeToStopDelaying = DateTime.Now.AddMilliseconds(delayMs);
            // Only a closing form ends the loop early; Aborted is read after it and, when set,
            // leaves the bar where it stands.
            while (DateTime.Now < timeToStopDelaying)
            {
                System.Threading.Thread.Sleep(stepMs);

                var timeNow = DateTime.Now;
                int newProgressValue = (int)(timeNow.TimeOfDay - timeBeforeDelay.TimeOfDay).TotalMilliseconds / delayMsPerStep;
                if (newProgressValue < _ui.ProgressMax)
                    _ui.ProgressValue = newProgressValue;
                else
                    _ui.ProgressValue = _ui.ProgressMax;
                _ui.DoEvents();
                if (_ui.FormClosing) return;
            }
            if (Aborted) return;
            _ui.ProgressValue = 0;
        }
        public void UpdateAgentEsn(double timeOutMs = 0)
        {
            AgentStatusControl.UpdateAgentEsn(timeOutMs);
        }
        public void Reboot()
        {
            _ui.Reboot();
        }
        public bool CheckFirmwareStatus()
        {
            // Success needs both the EFI status and the firmware status to equal their SUCCESS
            // values; any other value logs both codes in hex with their interpretations.
            if (FwStatusControl.EfiStatus != (uint)EFI_STATUS.SUCCESS || FwStatusControl.Status != (uint)QuasaliaStatus.SUCCESS)
            {
                Log.New("Firmware operation resulted in error.");
                ++Log.Indent;
                Log.New("Status: 0x{0:x4} [{1}]", FwStatusControl.Status, QuasaliaStatus.InterpretStatus(FwStatusControl.Status, false, 0));
                Log.New("EfiStatus: 0x{0:x4} [{1}]", FwStatusControl.EfiStatus, QuasaliaStatus.InterpretEfiStatus(FwStatusControl.EfiStatus, false));
                --Log.Indent;
                return false;
            }
            else return true;
        }
        public DeviceInfo GetDeviceInfo(JObject jObject)
        {
            // QuasaliaApi.Version decides which JSON field DeviceInfo reads as the UID.
            return new DeviceInfo(jObject, QuasaliaApi.Version);
        }
    }
}
