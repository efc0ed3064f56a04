using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using static QuasaliaUtil.Msg;
using static Microsoft.Win32.RegKey;

namespace DrasaNia
{
    /// <summary>
    /// Static entry point for firmware variables. Reads and writes go to the machine's firmware
    /// through Uefi, or, when VariablesEmulated is set, to "&lt;name&gt;.bin" files in VarEmuDir.
    /// It also starts, stops and drives the emulation host process.
    /// </summary>
    public static class VarEmu
    {
        [DllImport("User32.dll")]
        private static extern int SetForegroundWindow(IntPtr point);

        [DllImport("User32.dll")]
        private static extern IntPtr GetForegroundWindow();

        public static event EventHandler OnWinHostLoaded;

        public static event EventHandler OnWinHostClosed;

        public static event EventHandler VariablesEmulatedChanged;

        public static bool VariablesEmulated
        {
            // Persisted setting that defaults to false, so the real firmware variables are used
            // until emulation is switched on.
            get => (bool) LoadAppSetting(nameof(VariablesEmulated), false);

            set
            {
                SaveAppSetting(nameof(VariablesEmulated), value);
                // Raised on every assignment, even when the value does not change.
                VariablesEmulatedChanged?.Invoke(null, null);
            }
        }

        public static string[] VarEmuDirList
        {
            get
            {
                // The setting may hold a string array or a single string. Both become an array,
                // while an empty string or any other value gives an empty array.
                object val = LoadAppSetting("VarDir", "");
                if (val is string[] v)
                {
                    return v;
                }

                if (val is string v2 && !string.IsNullOrEmpty(v2))
                {
                    return new[] {v2};
                }

                return new string[0];
            }
        }

        public static string VarEmuDir
        {
            get
            {
                // The first entry is the current folder, and an empty string means none is stored.
                string[] varEmuDirList = VarEmuDirList;
                if (varEmuDirList.Length == 0)
                {
                    return "";
                }

                return varEmuDirList[0];
            }

            set
            {
                // A null or empty value is ignored, so this setter can never clear the current
                // folder.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Keeps a most-recently-used list: a duplicate moves to the front instead of being
                // added twice, and the list holds at most ten. With ten stored, setting a new
                // folder gives eleven, and the oldest is dropped.
                var list = new List<string>(VarEmuDirList);
                list.Remove(value);
                list.Insert(0, value);
                if (list.Count > 10)
                {
                    list.RemoveRange(10, list.Count - 10);
                }

                SaveAppSetting("VarDir", list.ToArray());
            }
        }

        public static void RemoveVarEmuDir(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // Removing the first entry makes the next one the current VarEmuDir.
            var list = new List<string>(VarEmuDirList);
            list.Remove(value);
            SaveAppSetting("VarDir", list.ToArray());
        }

        public static byte[] ReadVariable(string name, string guid, out uint attr)
        {
            if (!VariablesEmulated)
            {
                return Uefi.ReadUefiVariable(name, guid, out attr);
            }

            // In emulated mode attr is always 0, because the files hold only the data.
            attr = 0u;
            byte[] fileData = null;
            // ExtMsgStatus is kept per GUID. ExtMsgStatus2.bin, when present, takes precedence
            // over the single-value ExtMsgStatus.bin.
            if (name == "ExtMsgStatus")
            {
                string filePath = Path.Combine(VarEmuDir, "ExtMsgStatus.bin");
                string filePath2 = Path.Combine(VarEmuDir, "ExtMsgStatus2.bin");
                if (File.Exists(filePath2))
                {
                    // Records run to the end of the file, each as a 16-byte GUID, a little-endian
                    // uint32 length, then that many data bytes. This branch has no try, so read
                    // errors or an unparsable guid reach the caller.
                    var binaryReader = new BinaryReader(new MemoryStream(File.ReadAllBytes(filePath2)));
                    while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                    {
                        Guid guid2 = new Guid(binaryReader.ReadBytes(16));
                        uint count2 = binaryReader.ReadUInt32();
                        fileData = binaryReader.ReadBytes((int) count2);
                        if (guid2 == new Guid(guid))
                        {
                            break;
                        }
                    }

                    return fileData;
                }

                if (File.Exists(filePath))
                {
                    try
                    {
                        fileData = File.ReadAllBytes(filePath);
                        return fileData;
                    }
                    catch (Exception)
                    {
                        return fileData;
                    }
                }

                return null;
            }

            // The guid is not part of the file name, so equal names under different GUIDs share
            // one file.
            try
            {
                string fileName = name + ".bin";
                string filePath3 = Path.Combine(VarEmuDir, fileName);
                if (!File.Exists(filePath3))
                {
                    return null;
                }

                fileData = File.ReadAllBytes(filePath3);
                return fileData;
            }
            catch (Exception)
            {
                // A missing file and a failed read both give null.
                return null;
            }
        }

        public static byte[] ReadVariable(string name, string guid)
        {
            return ReadVariable(name, guid, out uint _);
        }

        public static bool WriteVariable(string name, string guid, byte[] value, uint attr)
        {
            // Null is written as an empty value.
            if (value == null)
            {
                value = new byte[0];
            }

            if (!VariablesEmulated)
            {
                return Uefi.WriteUefiVariable(name, guid, value, attr);
            }

            // The folder is never created here, so a missing folder fails the write.
            if (!Directory.Exists(VarEmuDir))
            {
                return false;
            }

            string fileName = name + ".bin";
            string filePath = Path.Combine(VarEmuDir, fileName);
            try
            {
                // Replaces the whole file; guid and attr are not stored.
                File.WriteAllBytes(filePath, value);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool WriteVariable(string name, string guid, byte[] value)
        {
            return WriteVariable(name, guid, value, 7u);
        }

        public static Process WinHostGetProcess()
        {
            Process[] processesByName = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(WinHostGetName()));
            if (processesByName != null && processesByName.Length != 0)
            {
                // When several hosts run, only the first returned is used.
                return processesByName.FirstOrDefault();
            }

            return null;
        }

        public static bool WinHostKill()
        {
            Process[] processesByName = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(WinHostGetName()));
            if (processesByName != null && processesByName.Length != 0)
            {
                for (int i = 0; i < processesByName.Length; i++)
                {
                    // Kills every process with the host's name, including ones not started here,
                    // and does not wait for them to exit.
                    processesByName[i].Kill();
                }

                return true;
            }

            return false;
        }

        private static string WinHostGetName()
        {
            // SecMain.exe wins when both exist, and null means neither is in the folder.
            if (File.Exists(Path.Combine(VarEmuDir, "SecMain.exe")))
            {
                return "SecMain.exe";
            }

            if (File.Exists(Path.Combine(VarEmuDir, "WinHost.exe")))
            {
                return "WinHost.exe";
            }

            return null;
        }

        public static Process WinHostStart(bool waitForLoad = true)
        {
            string text = WinHostGetName();
            if (text == null)
            {
                return null;
            }

            // A host that is already running is returned as is, with no wait for load and no file
            // cleanup.
            Process process = WinHostGetProcess();
            if (process == null)
            {
                string text2 = "";
                try
                {
                    // Every .bin file is deleted first, so the load checks only see files the new
                    // host writes. This also erases all emulated variables.
                    string[] files = Directory.GetFiles(VarEmuDir, "*.bin");
                    foreach (string path in files)
                    {
                        File.Delete(path);
                    }

                    process = Process.Start(new ProcessStartInfo {WorkingDirectory = VarEmuDir, FileName = text});
                    if (process != null)
                    {
                        // On a load timeout null is returned without an error message, and the
                        // process keeps running.
                        if (waitForLoad && !WinHostWaitLoaded())
                        {
                            process = null;
                        }

                        return process;
                    }
                }
                catch (Exception ex)
                {
                    text2 = ex.Message;
                    process = null;
                }

                if (process == null)
                {
                    Error("Could not start Emulation Host:\r\n" + text2);
                }
            }

            return process;
        }

        /// <summary>
        /// Polls up to 100 × 200 ms = 20 s for QuasaliaStatus.bin. It then waits up to 10 × 200 ms =
        /// 2 s more for Nonce.bin or WinHostBootEnd.bin, and that second wait never fails. DoEvents
        /// keeps the form responsive while this blocks the calling thread.
        /// </summary>
        public static bool WinHostWaitLoaded()
        {
            string path = Path.Combine(VarEmuDir, "QuasaliaStatus.bin");
            bool flag = false;
            int num;
            for (num = 0; num < 100; num++)
            {
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();
                if (File.Exists(path))
                {
                    flag = true;
                    break;
                }
            }

            if (!flag)
            {
                return false;
            }

            string path2 = Path.Combine(VarEmuDir, "WinHostBootEnd.bin");
            string path3 = Path.Combine(VarEmuDir, "Nonce.bin");
            for (num = 0; num < 10; num++)
            {
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();
                if (File.Exists(path3) || File.Exists(path2))
                {
                    break;
                }
            }

            OnWinHostLoaded?.Invoke(null, null);
            return true;
        }

        /// <summary>
        /// Waits at most 10 × 200 ms = 2 s, and OnWinHostClosed is raised only if the host is gone
        /// by then.
        /// </summary>
        public static void WinHostWaitForExit()
        {
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(200);
                if (WinHostGetProcess() == null)
                {
                    OnWinHostClosed?.Invoke(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Sends Enter to the host window, waits for it to exit and starts a new host. It stops
        /// with false if another window still has focus after 500 ms, so the key is not typed
        /// elsewhere.
        /// </summary>
        public static bool WinHostSubmit(Process p, bool waitForLoad = true)
        {
            if (WinHostGetProcess() == null)
            {
                return false;
            }

            SetForegroundWindow(p.MainWindowHandle);
            System.Threading.Thread.Sleep(500);
            if (GetForegroundWindow() != p.MainWindowHandle)
            {
                return false;
            }

            SendKeys.SendWait("{ENTER}");
            SendKeys.Flush();
            WinHostWaitForExit();
            p = WinHostStart(waitForLoad);
            if (p == null)
            {
                Error("Could not start Emulation Host");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the restarted host through p, and sends Enter without checking which window has
        /// focus.
        /// </summary>
        public static bool WinHostSubmit(ref Process p, bool waitForLoad = true)
        {
            if (WinHostGetProcess() == null)
            {
                return false;
            }

            SetForegroundWindow(p.MainWindowHandle);
            System.Threading.Thread.Sleep(500);
            SendKeys.SendWait("{ENTER}");
            SendKeys.Flush();
            WinHostWaitForExit();
            p = WinHostStart(waitForLoad);
            if (p == null)
            {
                Error("Could not start Emulation Host");
                return false;
            }

            return true;
        }
    }
}
