/*
 * Base class for test cases run by a TestEngine, where subclasses override GetName, GetDescription
 * and Run and build Run from the protected helpers. Initialize must be called first, because it
 * stores the engine and copies its UI, firmware-status and agent-status objects, and nearly every
 * helper goes through them. The helpers cover agent calls with retry and doubling waits, polling
 * waits with a progress bar, recovery of the rpcnet service, and messages sent with an AuthKey
 * chosen from the firmware nonces. Abort state lives in the engine, so the loops here stop when
 * anything sets the engine's Aborted flag.
 */
using WelveTor;
using CydaVan;
using QuasaliaUtil;
using DrasaNia;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ServerEmulator2;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace IxmeLix
{
    public abstract class TestCaseTemplate
    {
        public string Category = "Unassigned";
        /// <summary>
        /// Passed to the engine's persistence checks as isOffline; when true they skip the rpcnet
        /// service and file checks.
        /// </summary>
        public bool IsToolControlled;
        public bool WorksOnProdPlatform;
        public FwStatus FwStatusControl;
        public AgentStatus AgentStatusControl;
        protected TestEngine te;
        protected Log log;
        private ITestEngineUI _ui;
        /// <summary>
        /// Reads and writes the engine's flag, so setting it here also reaches AgentStatusControl
        /// through TestEngine.Aborted.
        /// </summary>
        protected bool Aborted { get { return te.Aborted; } set { te.Aborted = value; } }
        protected bool UefiVarsEmulated { get { return VarEmu.VariablesEmulated; } }
        /// <summary>
        /// Both properties run a check that logs its outcome on every read; nothing is cached.
        /// </summary>
        protected bool IsPersistenceClean { get { return te.IsPersistenceClean(IsToolControlled); } }
        protected bool IsPersistenceHealthy { get { return te.IsPersistenceHealthy(IsToolControlled);  } }
        /// <summary>
        /// Read through the engine from the "RebootCount" app setting on every access.
        /// </summary>
        protected int RebootCount
        {
            get
            {
                return te.RebootCount;
            }
        }
        protected string DeviceEsn
        {
            get
            {
                return AgentStatusControl.DeviceEsn;
            }
        }
        protected int PersistenceGeneration
        {
            get
            {
                return AgentStatusControl.PersistenceGeneration;
            }
        }
        protected bool PersistenceActivated
        {
            get
            {
                return te.PersistenceActivated;
            }
        }
        /// <summary>
        /// Must run before any other helper: te, _ui and both control fields stay null until it
        /// does, so overrides need to call this base version.
        /// </summary>
        public virtual void Initialize(TestEngine te)
        {
            this.te = te;
            _ui = te._ui;
            FwStatusControl = te.FwStatusControl;
            AgentStatusControl = te.AgentStatusControl;
        }
        public virtual string GetName()
        {
            return "Sample Test Case Name";
        }
        public virtual string GetDescription()
        {
            return "Sample Test Case Description";
        }
        /// <summary>
        /// Run the test case, usually a series of calls, sends, and reboots
        /// </summary>
        /// <returns>Boolean indicating whether a device reboot is required</returns>
        public virtual bool Run()
        {
            // The base case does nothing and still reports that a reboot is required.
            return true;
        }
        /// <summary>
        /// Makes up to numTries calls and waits after each one. It stops early on abort or when
        /// fStopWhen(attempt index, status) returns true. Returns the last status, or Idle when
        /// no call was made.
        /// </summary>
        protected async Task<AgentApi.StatusCode> ForceAgentCalls(int timeOutMs, int numTries, int timeBetweenCallsMs, Func<int, AgentApi.StatusCode, bool> fStopWhen = null, bool progressive = false)
        {
            // Stays Idle when numTries is zero or less, or when Aborted is already set before the
            // first attempt.
            AgentApi.StatusCode status = AgentApi.StatusCode.Idle;
            for (int i = 0; i < numTries; i++)
            {
                if (Aborted)
                    break;
                Log.New("Call attempt #{0}\r\n", i + 1);
                Log.Indent++;
                status = ForceAgentCall(timeOutMs);
                // fStopWhen is checked before the delay, so a stop ends the loop at once;
                // otherwise the wait follows every call, the last one included.
                if (fStopWhen != null)
                    if (fStopWhen(i, status)) break;    // call callback to determine whether to break
                Log.Indent--;
                await DelayWithProgress(timeBetweenCallsMs);
                // Example: timeBetweenCallsMs 1000 with progressive set gives waits of 1000, 2000
                // and 4000 ms after three calls.
                if (progressive)     // double time between calls every loop
                {
                    timeBetweenCallsMs = timeBetweenCallsMs * 2;
                }
            }
            return status;
        }
        /// <summary>
        /// Common method to wait for some condition to be satisfied within a timeout
        /// </summary>
        /// <param name="cbBreakIfTrue">Callback for testing whether the condition is satisfied (true ends the delay)</param>
        /// <param name="timeoutSec">The total time to wait before giving up</param>
        /// <param name="opBeginMsg">Message to display to UI when wait begins, or null to not log a message</param>
        /// <param name="opEndMsg">Message to display to UI when wait completes successfully, or null to not log a message</param>
        protected async Task<bool> WaitForCondition(Func<bool> cbBreakIfTrue, int timeoutSec, string opBeginMsg = null, string opEndMsg = null)
        {
            if (opBeginMsg != null)
                te.OperationBegin(opBeginMsg);
            bool resultSuccess = false;
            // Polls every 300 ms, checks the timeout before the condition, and advances the
            // progress bar once for each poll that neither times out nor succeeds.
            _ui.ProgressValue = 0;
            var timeNow = DateTime.Now;
            timeNow = timeNow.ToLocalTime();
            // Elapsed time is the difference of two times of day in seconds; with timeoutSec 300
            // the wait gives up on the first poll more than 300 s after the start.
            TimeSpan startTime = timeNow.TimeOfDay;
            // An abort leaves resultSuccess false, so it returns false just like a timeout.
            while (!Aborted)
            {
                await Task.Delay(300);
                timeNow = DateTime.Now;
                timeNow = timeNow.ToLocalTime();
                if ((timeNow.TimeOfDay - startTime).TotalSeconds > timeoutSec)
                {
                    resultSuccess = false;
                    break;
                }
                if (cbBreakIfTrue != null)
                    if (cbBreakIfTrue()) { resultSuccess = true; break; }
                _ui.ProgressPerformStep();
            }
            if (!resultSuccess)
            {
                // OperationBegin and OperationEnd are paired only when a begin message was given.
                if (opBeginMsg != null)
                    te.OperationEnd();
                return false;
            }
            else
            {
                if (opBeginMsg != null)
                    te.OperationEnd(opEndMsg);
                return true;
            }
        }
        /// <summary>
        /// Returns true only after rpcnet is running and an agent call has both started and
        /// finished; it fails at once when neither rpcnetp nor rpcnet is running.
        /// </summary>
        protected async Task<bool> SelfHealRpcnet()
        {
            bool noRpcnetFileTest = false;

            // The two file checks only write to the log and do not affect the result.
            if (!String.IsNullOrEmpty(Helper.CheckServiceFilePath("wpbbin")))
            {
                Log.New("wpbbin.exe found\r\n");
            }
            else
            {
                Log.New("wpbbin.exe NOT found\r\n");
            }

            if (!String.IsNullOrEmpty(Helper.CheckServiceFilePath("rpcnetp")))
            {
                Log.New("rpcnetp.exe found\r\n");
            }
            else
            {
                Log.New("rpcnetp.exe NOT found\r\n");
            }
            // When rpcnetp is down but rpcnet already runs, there is nothing to download or start,
            // so only the call steps remain.
            if (Helper.CheckService("rpcnetp") != "Running")
            {
                Log.New("rpcnetp.exe is not running\r\n");
                if (Helper.CheckService("rpcnet") != "Running")
                {
                    Log.New("rpcnet.exe is not running either, failing.\r\n");
                    return false;
                }
                else
                {
                    Log.New("rpcnet.exe is already running, continuing.\r\n");
                    noRpcnetFileTest = true;
                }
            }
            else
            {
                Log.New("rpcnetp.exe is running");
            }

            if (noRpcnetFileTest)
            {
                // A zero timeout only starts the call; the InCall wait below tracks it.
                ForceAgentCall();
            }
            else
            {
                // Waits up to 2100 s for rpcnet's service file to appear, then up to 300 s for the
                // service to report Running.
                bool result = await WaitForCondition(() => { return !String.IsNullOrEmpty(Helper.CheckServiceFilePath("rpcnet")); }, 2100, "Waiting for agent recovery...", "rpcnet.exe downloaded successfully\r\n");
                if (result == false) {
                    Log.New("rpcnet.exe download failed\r\n");
                    return false;
                }

                result = await WaitForCondition(() => { return Helper.CheckService("rpcnet") == "Running"; }, 300, "Waiting for rpcnet.exe to start...", "rpcnet.exe started\r\n");
                if (result == false)
                {
                    Log.New("rpcnet.exe could not start\r\n");
                    return false;
                }
            }
            // Two waits follow: up to 300 s for a call to begin, then up to 2100 s for InCall to
            // clear; the second passes no begin message, so it shows no status text.
            if (await WaitForCondition(() => { return te.InCall; }, 300, "Waiting for rpcnet.exe to make a call...", "rpcnet.exe call started") != true)
            {
                Log.New("rpcnet.exe failed to make a call\r\n");
                return false;
            }

            if (await WaitForCondition(() => { return te.InCall == false; }, 2100) != true)
            {
                Log.New("rpcnet.exe call did not complete in time\r\n");
                return false;
            }
            return true;
        }
        protected AgentApi.StatusCode ForceAgentCall(int timeOutMs = 0)
        {
            return te.ForceAgentCall(timeOutMs);
        }
        protected async Task<int> InstallAgent()
        {
            return await _ui.InstallAgent();
        }
        protected async Task<string> FindDeviceByEsn(string esn, bool silent = false)
        {
            return await _ui.FindDeviceByEsn(esn, silent);
        }
        protected async Task<string> GetAccountParentEsn()
        {
            return await _ui.GetAccountParentEsn();
        }
        /// <summary>
        /// When UefiVarsEmulated is false this returns false, whatever FwStatusControl.SendAuthBlob
        /// returned.
        /// </summary>
        protected bool SendAuthBlob()
        {
            Log.New("Sending AuthBlob");
            bool result = FwStatusControl.SendAuthBlob();
            if (UefiVarsEmulated == false)
            {
                Log.New("Device failed to reboot after sending AuthBlob\r\n");
                return false;
            }
            return result;
        }
        protected QuasaliaKey GetAuthKeyById(uint id)
        {
            return KeyManagement.GetAuthKeyById(id);
        }
        /// <summary>
        /// Gets the fully loaded AuthKey which was used to verify the nonce in the FW Status variable
        /// </summary>
        /// <returns>AuthKey object reference</returns>
        protected QuasaliaKey GetAuthKey(out uint foundServerId)
        {
            QuasaliaKey authKey = null;
            foundServerId = 0;

            List<DrasaNia.Nonce> nonces = DrasaNia.Nonce.VarToNonces(FwStatusControl.VarNonce);
            // A null list gives null with foundServerId 0; an empty list skips the loop and also
            // ends in null.
            if (nonces == null)
            {
                Log.New("Cannot get AuthKey - Nonce not found.");
                return null;
            }
            // A nonce whose KeyId matches the current AuthKey wins and ends the loop; otherwise
            // the first nonce whose KeyId resolves through KeyManagement is kept. Example: KeyIds
            // 5 then 7 with current key 7, so key 5 is looked up and kept, then 7 matches and
            // replaces it with the current key and nonce 7's ServerId.
            foreach (DrasaNia.Nonce nonce in nonces)
            {
                // With no current key the ?. yields null and the comparison is false, so only
                // lookups by id can supply a key.
                if (nonce.KeyId == FwStatusControl.CurrentAuthKey?.Id)
                {
                    authKey = FwStatusControl.CurrentAuthKey;
                    foundServerId = nonce.ServerId;
                    break;
                }
                else
                {
                    if (authKey == null)
                    {
                        authKey = GetAuthKeyById(nonce.KeyId);
                        foundServerId = nonce.ServerId;
                    }
                }
            }
            if (authKey == null)
            {
                Log.New("None of the nonces match available AuthKeys.");
                return null;
            }
            return authKey;
        }
        protected bool SendMessage(string msg)
        {
            Log.New("Sending message {0}\r\n", msg);
            // LoadDefaults runs before GetAuthKey reads FwStatusControl's VarNonce and
            // CurrentAuthKey.
            FwStatusControl.LoadDefaults();

            QuasaliaKey authKey = null;
            uint foundServerId = 0;
            // FactoryActivate is sent with a null key and server id 0; for every other message the
            // result of GetAuthKey is passed on as is, null included.
            if (msg != "FactoryActivate") { authKey = GetAuthKey(out foundServerId); }

            bool result = FwStatusControl.SendMessage(msg, authKey, foundServerId);
            if (UefiVarsEmulated == false)
            {
                Log.New("Device failed to reboot after sending {0}\r\n", msg);
                return false;
            }
            return result;
        }
        protected bool SendMessage(QuasaliaMessageType cmd, byte[] payload)
        {
            // payload must not be null: its Length is read for this log line.
            Log.New("Sending message {0} with payload of {1} bytes\r\n", cmd.ToString(), payload.Length);
            FwStatusControl.LoadDefaults();

            QuasaliaKey authKey = null;
            uint foundServerId = 0;
            // Unlike the string overload, no message type is exempt from the AuthKey lookup.
            authKey = GetAuthKey(out foundServerId);

            bool result = FwStatusControl.SendMessage(cmd, payload, authKey, foundServerId);
            if (UefiVarsEmulated == false)
            {
                Log.New("Device failed to reboot after sending {0}\r\n", cmd.ToString());
                return false;
            }
            return result;
        }
        protected bool CheckFirmwareStatus()
        {
            return te.CheckFirmwareStatus();
        }
        protected async Task DelayWithProgress(int delayMs)
        {
            // Delays under one second skip the progress bar and status text entirely.
            if (delayMs < 1000)
            {
                await Task.Delay(delayMs);
                return;
            }
            _ui.ProgressValue = 0;
            _ui.ProgressVisible = true;
            _ui.SetStatusColor(System.Drawing.Color.Black);
            _ui.SetStatus("Delaying for " + (delayMs / 1000) + " sec...");
            int stepMs = 100;
            // Integer division: 2550 ms gives 25 steps of 100 ms, so 2500 ms of waiting, and the
            // status reads "Delaying for 2 sec...".
            int steps = delayMs / stepMs;
            _ui.ProgressMax = delayMs;
            _ui.ProgressStep = stepMs;
            // Aborted is checked before each step, so an abort ends the wait within about 100 ms
            // and still resets the bar and status.
            for (int i = 0; i < steps; i++)
            {
                if (Aborted)
                    break;
                await Task.Delay(stepMs);
                _ui.ProgressPerformStep();
            }
            _ui.ProgressValue = 0;
            _ui.ProgressVisible = false;
            _ui.SetStatus("");
        }

        protected string GetLastReceivedMsg()
        {
            // Reads the text TestEngine saves when it sees a mailbox update; the default is an
            // empty string.
            return (String)RegKey.LoadAppSetting("LastReceivedMsg", "");
        }
        protected void Reboot()
        {
            te.Reboot();
        }
    }
}
