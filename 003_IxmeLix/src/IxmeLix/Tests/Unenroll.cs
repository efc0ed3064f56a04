/*
 * Asks the server to unenroll the device, then checks that the agent and firmware persistence go
 * away, in steps chosen by RebootCount. Step 0 polls the server's device record until its agent
 * status is "A". It then sends unenroll requests, polling with growing delays until the status
 * becomes "D", and forces agent calls. Steps 1 and 2 check the firmware status and force calls
 * until the agent stops running. They then poll until the rpcnet and rpcnetp services have stopped
 * and their files are gone. parsedDeviceInfo always holds the last record that was read
 * successfully, and the status checks compare against it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelveTor;
using CydaVan;
using QuasaliaUtil;
using DrasaNia;
using static WelveTor.Helper;
using static CydaVan.QuasaliaApi;
using static QuasaliaUtil.Log;
using static QuasaliaUtil.Misc;

namespace IxmeLix.Tests
{
    class Unenroll : TestCaseTemplate, ITestCase
    {
        string ITestCase.GetName()
        {
            Category = "Life Cycle";
            return "Unenroll";
        }
        string ITestCase.GetDescription()
        {
            return "Connect to CC and request Unenroll/Deactivation.";
        }
        
        /// <summary>
        /// Passed as the stop condition to ForceAgentCalls. It stops the calls when neither service
        /// reads "Running" and neither has a file path, or when the call reports NotRunning.
        /// </summary>
        bool cbChkServicesRemoved(int callNum, AgentApi.StatusCode status)
        {
            // Any result other than "Running" counts as stopped, so a service that is not
            // installed passes this test.
            if (CheckService("rpcnetp") != "Running" && CheckService("rpcnet") != "Running" &&
                string.IsNullOrEmpty(CheckServiceFilePath("rpcnet")) && string.IsNullOrEmpty(CheckServiceFilePath("rpcnetp")))
            {
                return true;
            }
            else
            {
                // A NotRunning agent ends the calls even if service files are still present.
                if (status == AgentApi.StatusCode.NotRunning) return true;
            }
            return false;
        }

        async Task<bool> ITestCase.Run()
        {
            if (PersistenceGeneration == 0)
            {
                Msg.Warning("Firmware Persistence is not detected.", "Warning", MessageBoxButtons.OK);
                return false;
            }

            switch (RebootCount)
            {
                case 0:
                    #region PreReboot 1 (or no reboots)

                    if (!IsPersistenceHealthy)
                    {
                        Msg.Error("Persistence must be in a healthy working state prior to Unenroll", "Error", MessageBoxButtons.OK);
                        return false;
                    }

                    JObject jDevInfo = null;
                    string sDevInfo = null;

                    DeviceInfo parsedDeviceInfo = null;

                    // Up to 10 lookups, each followed by a forced agent call. The loop ends early
                    // on abort, on status "A", or when the ESN does not start with the account's
                    // parent ESN.
                    Log.New("Find device in DB and ensure its status is A (Activated)...");

                    // find its AgentStatus in the DB...
                    for (int tries = 1; tries <= 10; tries++)
                    {
                        if (Aborted) break;

                        sDevInfo = await FindDeviceByEsn(DeviceEsn, true);

                        if (sDevInfo != null)
                        {
                            jDevInfo = JsonConvert.DeserializeObject<JObject>(sDevInfo);                            
                            parsedDeviceInfo = te.GetDeviceInfo(jDevInfo);

                            // A record with no AgentStatus fails the test at once instead of
                            // retrying.
                            if (parsedDeviceInfo.AgentStatus == null) return false;

                            Log.New("Agent status in DB is {0} for this device Id {1}", parsedDeviceInfo.AgentStatus, parsedDeviceInfo.DeviceUid);
                            if (parsedDeviceInfo.AgentStatus == "A") break;
                        }
                        else
                        {
                            // Only reached when the lookup failed. A device whose ESN lacks the
                            // account prefix stops the retries, and the lookups after the loop
                            // then report it as not found.
                            var accountParentEsn = await GetAccountParentEsn();
                            if (accountParentEsn != null)
                            {
                                if (!DeviceEsn.StartsWith(accountParentEsn))
                                {
                                    Log.New("Device ESN {0} does not belong to the account {1}0000000000", DeviceEsn, accountParentEsn);
                                    break;
                                }
                            }
                            Log.New("Cannot find device {0} in DB", DeviceEsn);
                        }

                        // Runs on every try that did not break, including tries where the device
                        // was not found.
                        ForceAgentCall(600000);
                    }

                    // sDevInfo is overwritten on each try, so this tests only the last lookup. An
                    // earlier success followed by a failed lookup still ends here.
                    if (String.IsNullOrEmpty(sDevInfo))
                    {
                        Msg.Error("Cannot find the device in Customer Center DB", "Error", MessageBoxButtons.OK);
                        return false;
                    }

                    // The device was found, but the tries ran out or were aborted before the
                    // status reached "A".
                    if (parsedDeviceInfo.AgentStatus != "A")
                    {
                        Msg.Error(string.Format("Agent status in DB is {0}, cannot unenroll right now.", parsedDeviceInfo.AgentStatus), "Error", MessageBoxButtons.OK);
                        return false;
                    }

                    // Up to 10 unenroll requests. Each is followed by up to 8 lookups, and the
                    // loop stops once the status reads "D". An empty response fails at once
                    // without another attempt.
                    for (int tries = 1; tries <= 10; tries++)
                    {
                        Log.New("Sending Unenroll request, attempt #{0}...", tries);

                        var response = DeviceUnenroll_Token(parsedDeviceInfo.DeviceUid);
                        if (string.IsNullOrEmpty(response))
                        {
                            Log.New(" Device Unenroll request failed\r\n");
                            return false;
                        }
                        Log.Add("completed\r\n");
                        Log.New("Unenroll response: {0}\r\n", response);

                        Log.New("Waiting for Unenroll request to propagate and update agent status...");
                        int delayMs = 1000; // start at 1 second
                        // Delays double from 1000 ms: 1000, 2000, 4000 and so on up to 128000 ms.
                        // That is up to 255000 ms of waiting per request if "D" never appears.
                        for (int i = 0; i < 8; i++)
                        {
                            if (Aborted) break;

                            await DelayWithProgress(delayMs);
                            delayMs *= 2; // next time double the time!

                            sDevInfo = await FindDeviceByEsn(DeviceEsn, true);
                            
                            // "?" marks a failed lookup and "." a successful one. After a failed
                            // lookup parsedDeviceInfo keeps its previous status.
                            if (sDevInfo == null)
                            {
                                Log.Add("?");                                
                            }
                            else
                            {
                                Log.Add(".");
                                jDevInfo = JsonConvert.DeserializeObject<JObject>(sDevInfo);

                                parsedDeviceInfo = te.GetDeviceInfo(jDevInfo);

                                // A record without a status fails at once, as in the first loop.
                                if (parsedDeviceInfo.AgentStatus == null) return false;
                                if (parsedDeviceInfo.AgentStatus == "D") break;
                            }
                        }

                        // "D" ends the outer loop. Any other status sends the request again.
                        if (parsedDeviceInfo.AgentStatus == "D")
                        {
                            // request accepted!
                            break;
                        }                        
                    }
                    
                    Log.New("Agent status in DB is {0}\r\n", parsedDeviceInfo.AgentStatus);

                    // Reached after all 10 requests, or on abort, without seeing "D".
                    if (parsedDeviceInfo.AgentStatus != "D")
                    {
                        Log.New("Gave up trying to send Unenroll request, the server could not accept it.\r\n");
                        return false;
                    }

                    // Generation 1 ends step 0 with success after the message, and skips the
                    // forced calls below.
                    if (PersistenceGeneration == 1)
                    {
                        Msg.Info("For Legacy Persistence (Persistence 1, or Computrace), this test must proceed manually.\r\n"
                            + "At this point the device is Unenrolled and needs to be rebooted a few times to complete the process (based on the device Make and Model).",
                            "Information", MessageBoxButtons.OK);

                        return true;
                    }

                    // For other generations, step 0 always ends with the log and false after these
                    // calls, whatever ForceAgentCalls returns.
                    await ForceAgentCalls(600000, 20, 2000);

                    Log.New("Agent call did not result in server sending a Secure Message\r\n");
                    return false;

                #endregion

                case 1:
                case 2:
                    #region PreReboot 2

                    // wait for the DELETE firmware message, expect Persistence Activated = true...
                    if (!CheckFirmwareStatus()) return false;

                    // Forced calls stop once a call reports anything but NotRunning, and a nonzero
                    // result from ForceAgentCalls fails the test.
                    if (PersistenceActivated)
                    {
                        Log.New("Persistence Activated\r\n");
                        if (await ForceAgentCalls(600000, 10, 250,
                            fStopWhen: (int i, AgentApi.StatusCode agentStatus) =>
                            {
                                return (agentStatus != AgentApi.StatusCode.NotRunning);
                            }) != 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // sometimes it is too late, and the next call has happened already!
                        Log.New("Persistence NOT Activated\r\n");
                    }

                    // PersistenceActivated is read again after the calls. A true reading means no
                    // change happened and the test fails.
                    if (PersistenceActivated)
                    {
                        Log.New("Agent call did not result in server sending a Secure Message\r\n");
                        return false;
                    }

                    Log.New("Forcing a call to remove the Agent\r\n");
                    
                    // The result is not checked here. The polls below decide whether the services
                    // were removed.
                    await ForceAgentCalls(600000, 10, 2000, fStopWhen: cbChkServicesRemoved);

                    int t;
                    // Rpcnet gets up to 10 polls 2000 ms apart. Rpcnetp is only checked once,
                    // after that.
                    for (t = 0; t < 10; t++)
                    {
                        await DelayWithProgress(2000);
                        if (CheckService("rpcnet") != "Running") break;
                        Log.New("Rpcnet.exe is still running...\r\n");
                    }
                    if (CheckService("rpcnet") == "Running") return false;

                    if (CheckService("rpcnetp") == "Running")
                    {
                        Log.New("Rpcnetp.exe is still running...\r\n");
                        return false;
                    }

                    // Same pattern for the files: up to 10 polls for rpcnet's path, then a single
                    // check for rpcnetp's.
                    for (t = 0; t < 10; t++)
                    {
                        await DelayWithProgress(2000);
                        if (string.IsNullOrEmpty(CheckServiceFilePath("rpcnet"))) break;
                        Log.New("Rpcnet.exe was not deleted...\r\n");
                    }
                    if (!string.IsNullOrEmpty(CheckServiceFilePath("rpcnet"))) return false;

                    if (!string.IsNullOrEmpty(CheckServiceFilePath("rpcnetp")))
                    {
                        Log.New("Rpcnetp.exe was not deleted\r\n");
                        return false;
                    }
                    // Update the agent ESN
                    te.UpdateAgentEsn(10000);

                    // Both branches only log. The test returns true whatever the ESN holds after
                    // UpdateAgentEsn.
                    if (string.IsNullOrEmpty(DeviceEsn))
                    {
                        Log.New("Device ESN is empty.");
                    } else
                    {
                        Log.New($"Device ESN must be empty, but it is not: {DeviceEsn}");
                    }
                                        
                    return true;
                #endregion

                default:
                    break;

            }
            return false;
        }
    }
}
