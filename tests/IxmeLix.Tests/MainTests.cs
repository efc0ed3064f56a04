using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrasaNia;
using Microsoft.Win32;
using Xunit;

namespace IxmeLix.Tests
{
    /// <summary>
    /// Main as the program builds it, on emulated variables in a folder of its own.
    /// </summary>
    [Collection("Emulated")]
    public class MainTests : EmulatedFolder
    {
        readonly Main main;

        static MainTests()
        {
            // Main reads the entry assembly's version, and the test host has none: a program that
            // returns at once is run in this domain to become it.
            string exe = Path.Combine(Path.GetTempPath(), "IxmeLixEntry.exe");
            using (var compiler = new Microsoft.CSharp.CSharpCodeProvider())
            {
                compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = exe },
                    "class EntryPoint { static void Main() { } }");
            }
            if (System.Reflection.Assembly.GetEntryAssembly() == null) AppDomain.CurrentDomain.ExecuteAssembly(exe);
        }

        public MainTests()
        {
            File.WriteAllBytes(Path.Combine(dir, "QuasaliaStatus.bin"), new QuasaliaStatus2 { PlatformId = (uint)CydaVan.PlatformId.General }.GetBytes());
            foreach (string name in new[] { "JsonTests", "JsonTestsEmu", "TestCategory", "TestControlMode" }) RegKey.SaveAppSetting(name, "");
            main = new Main();
            main.FwStatusControl.UpdateVars();
        }

        public override void Dispose()
        {
            main.Dispose();
            base.Dispose();
        }

        string[] Listed() => DialogDriver.Get<ListView>(main, "lstTests").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        string LogText => DialogDriver.Get<TextBox>(main, "txtLog").Text;

        [Fact]
        public void TestList_FilteredByModeCategoryAndControlMode()
        {
            main.ScanForTests();
            Assert.Equal(new[] { "Refurbish TC" }, Listed());

            main.UefiVarsEmulated = false;
            main.ScanForTests();
            Assert.Equal(new[] { "Refurbish TC", "Unenroll" }, Listed().OrderBy(n => n).ToArray());

            var modes = DialogDriver.Get<ComboBox>(main, "cmbTestControlModes");
            modes.SelectedIndex = (int)TestControlMode.ServerControlled;
            Assert.Equal(new[] { "Unenroll" }, Listed());
            modes.SelectedIndex = (int)TestControlMode.ToolControlled;
            Assert.Equal(new[] { "Refurbish TC" }, Listed());

            var categories = DialogDriver.Get<ComboBox>(main, "cmbTestCategories");
            categories.SelectedItem = "Life Cycle";
            Assert.Equal(new[] { "Refurbish TC" }, Listed());
            main.UefiVarsEmulated = true;
        }

        [Fact]
        public void SavedLog_VerifiesAndATamperedCopyFails()
        {
            string log = Path.Combine(dir, "saved.log");
            QuasaliaUtil.Log.New("A line to be signed\r\n");
            DialogDriver.Run(() => DialogDriver.Invoke(main, "saveLogToolStripMenuItem_Click", null, EventArgs.Empty), log);
            Assert.StartsWith("$00", File.ReadAllLines(log).Last());

            DialogDriver.Run(() => DialogDriver.Invoke(main, "verifyLogFileToolStripMenuItem_Click", null, EventArgs.Empty), log);
            Assert.Contains("Log file verified successfully", LogText);

            string tampered = Path.Combine(dir, "tampered.log");
            File.WriteAllText(tampered, File.ReadAllText(log).Replace("A line to be signed", "A line to be changed"));
            DialogDriver.Run(() => DialogDriver.Invoke(main, "verifyLogFileToolStripMenuItem_Click", null, EventArgs.Empty), tampered);
            Assert.Contains("Log file verification failed", LogText);
        }

        [Fact]
        public void DecodeVariableTable_ShowsEachRecord()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            Guid guid = Guid.NewGuid();
            byte[] name = Encoding.Unicode.GetBytes("TestVar\0");
            w.Write(guid.ToByteArray());
            w.Write(7u);
            w.Write((uint)name.Length);
            w.Write(3u);
            w.Write(name);
            w.Write(new byte[] { 0xAA, 0xBB, 0xCC });
            w.Write((byte)0);
            string table = Path.Combine(dir, "table.bin");
            File.WriteAllBytes(table, ms.ToArray());

            DialogDriver.Run(() => DialogDriver.Invoke(main, "decodeVarToolStripMenuItem_Click", null, EventArgs.Empty), table);
            Assert.Contains("GUID: " + guid, LogText);
            Assert.Contains("Name: TestVar", LogText);
            Assert.Contains("Data Size: 3", LogText);
            Assert.Contains("aa bb cc", LogText);
        }
    }
}
