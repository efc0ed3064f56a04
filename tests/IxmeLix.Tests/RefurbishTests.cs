using System;
using System.Diagnostics;
using System.IO;
using DrasaNia;
using QuasaliaUtil;
using ServerEmulator2;
using WelveTor;
using Xunit;

namespace IxmeLix.Tests
{
    [Collection("Emulated")]
    public class RefurbishTests
    {
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        [Fact]
        public void RefurbishTC_RunsAgainstTheEmulationHostToItsResult()
        {
            string dir = Path.Combine(Path.GetTempPath(), "IxmeLixHost" + Guid.NewGuid().ToString("N"));
            string launcher = Path.Combine(dir, "launcher");
            Directory.CreateDirectory(launcher);
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "stubs", "WinHost", "bin", "Debug", "net48")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            Process.Start("bash", Path.Combine(Root, "stubs", "WinHost", "install.sh") + " " + launcher).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", launcher + ":" + Environment.GetEnvironmentVariable("PATH"));

            bool wasEmulated = VarEmu.VariablesEmulated;
            string oldDir = VarEmu.VarEmuDir;
            VarEmu.VariablesEmulated = true;
            VarEmu.VarEmuDir = dir;
            new IniFile().SetValue("ServerKeys", null, null);
            string logPath = Path.Combine(dir, "test.log");
            Log.FilePath = logPath;
            try
            {
                // The emulator is started as the program starts it, before the test runs.
                Assert.NotNull(VarEmu.WinHostStart());
                using (var fw = new FwStatus(VarEmu.ReadVariable))
                using (var agent = new AgentStatus(fw))
                {
                    fw.UpdateCommandAndStatus();
                    Assert.Equal(20, fw.DeviceESN.Length);

                    var engine = new TestEngine(agent, fw);
                    object test = Activator.CreateInstance(typeof(Main).Assembly.GetType("IxmeLix.Tests.RefurbToolControlled"), true);
                    Type testCase = typeof(Main).Assembly.GetType("IxmeLix.ITestCase");
                    object Call(string method, params object[] args) => testCase.GetMethod(method).Invoke(test, args);
                    Call("Initialize", engine);
                    Assert.Equal("Refurbish TC", Call("GetName"));

                    bool result = true;
                    DialogDriver.Run(() => result = ((System.Threading.Tasks.Task<bool>)Call("Run")).Result, null);

                    // No AuthKey is configured, so the AuthBlob cannot be made and the test fails there.
                    Assert.False(result);
                    string log = File.ReadAllText(logPath);
                    Assert.Contains("Sending AuthBlob", log);
                    Assert.Contains("An AuthKey and a platform key are needed", fw.EmulatorStatus.Text);
                }
            }
            finally
            {
                Log.FilePath = "";
                VarEmu.WinHostKill();
                VarEmu.RemoveVarEmuDir(dir);
                VarEmu.VarEmuDir = oldDir;
                VarEmu.VariablesEmulated = wasEmulated;
                System.Threading.Thread.Sleep(500);
                Directory.Delete(dir, true);
            }
        }
    }
}
