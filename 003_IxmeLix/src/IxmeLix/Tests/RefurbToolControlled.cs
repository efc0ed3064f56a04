/*
 * Deactivates firmware persistence by sending it a "Refurbish" message, as a test that runs in one
 * of two ways. When UEFI variables are emulated, RunEmulated does the whole sequence in one call.
 * It drives the emulator host through each restart and ends by checking that persistence reads
 * deactivated. Otherwise Run first deletes the agent and then takes the step chosen by
 * RebootCount. Step 0 sends either the auth blob or the message. Steps 1 and 2 check the firmware
 * status and resend or finish.
 */
using System;
using System.Threading.Tasks;

using System.Windows.Forms;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelveTor;
using CydaVan;
using QuasaliaUtil;
using DrasaNia;
using static WelveTor.Helper;
using static QuasaliaUtil.Log;
using static QuasaliaUtil.Misc;
using static CydaVan.QuasaliaApi;

namespace IxmeLix.Tests
{
    class RefurbToolControlled : TestCaseTemplate, ITestCase
    {
        /// <summary>
        /// Besides returning the display name, this sets IsToolControlled and Category, so both are
        /// set whenever the name is asked for.
        /// </summary>
        string ITestCase.GetName()
        {
            IsToolControlled = true;
            Category = "Life Cycle";
            return "Refurbish TC";
        }
        string ITestCase.GetDescription()
        {
            return "Deactivate Persistence with test key sending it a Refurb command.";
        }

        // When running with emulated UEFI Vars, the emulator host is driven directly, so this changes the normal way of doing things...
        bool RunEmulated()
        {
            // start host and connect...
            Process WinHost = VarEmu.WinHostStart(waitForLoad: true);
            // A null process leaves no host to drive, so the test fails before anything is sent.
            if (WinHost == null) return false;

            // An unhealthy state is only logged here, unlike the step 0 path in Run, which stops
            // on it.
            if (!IsPersistenceHealthy) Log.New("Persistence is not activated, refurbish anyway.");

            QuasaliaKey authKey = GetAuthKey(out _);
            // Either check is enough to send the blob first: the firmware reports no ready auth
            // key, or GetAuthKey returns none. The firmware status must then pass before the
            // Refurbish message is sent.
            if (!FwStatusControl.QuasaliaStatus_AuthKeyReady || authKey == null)
            {
                if (!SendAuthBlob()) return false;

                // Emulator auto-reboot to activate FW
                VarEmu.WinHostSubmit(WinHost, waitForLoad: true);
                if (!CheckFirmwareStatus()) return false;
            }

            // Reached on both paths, whether or not the auth blob was sent.
            VarEmu.WinHostWaitLoaded();
            // send message to deactivate...
            if (!SendMessage("Refurbish")) return false;

            // Emulator auto-reboot to remotely turn off...
            VarEmu.WinHostSubmit(WinHost, waitForLoad: true);
            if (!CheckFirmwareStatus()) return false;

            // The host is killed before PersistenceActivated is read, and only a false reading
            // counts as success.
            VarEmu.WinHostKill();

            // make sure it is off
            if (PersistenceActivated)
            {
                Log.New("Error: Persistence is still activated.");
                return false;
            }
            return true;
        }

        async Task<bool> ITestCase.Run()
        {
            // Checked before the emulated branch, so both ways of running need a nonzero
            // generation.
            if (PersistenceGeneration == 0)
            {
                Msg.Warning("Firmware Persistence is not detected.", "Warning", MessageBoxButtons.OK);
                return false;
            }
            // The emulated path returns here, so it skips agent deletion and the RebootCount
            // steps.
            if (UefiVarsEmulated) return RunEmulated();

            // Remove the Agents
            bool deleteSuccess = false;

            Log.New("Force deleting the agent...");
            // The agent is deleted at every RebootCount value, and a failed delete ends the test
            // before the switch.
            deleteSuccess = await te.DeleteAgent();
            if (!deleteSuccess) return false;

            switch (RebootCount)
            {
                case 0: // PreReboot 1
                    if (!IsPersistenceHealthy)
                    {
                        Msg.Warning("Persistence is not in healthy activated state.", "Warning", MessageBoxButtons.OK);
                        return false;
                    }

                    // If the auth key is not ready, only the blob is sent at step 0. The Refurbish
                    // message then goes out from step 1, which sends it whenever persistence still
                    // reads activated.
                    if (!FwStatusControl.QuasaliaStatus_AuthKeyReady)
                    {
                        SendAuthBlob();

                        return false;
                    }

                    SendMessage("Refurbish");

                    return false;

                case 1: // PreReboot 2
                    if (!CheckFirmwareStatus()) return false;

                    if (PersistenceActivated)
                    {
                        SendMessage("Refurbish");
                        return false;
                    }
                    // Step 1 succeeds as soon as the status check passes and persistence reads
                    // deactivated.
                    return true;

                case 2:
                    if (!CheckFirmwareStatus()) return false;

                    // Still activated at step 2 leaves the switch with no further resend, so the
                    // test waits briefly and returns false.
                    if (PersistenceActivated) break;

                    return true;

                default:
                    break;
            }
            await Task.Delay(100);

            return false;
        }
    }
}
