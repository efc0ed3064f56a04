using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using CydaVan;
using QuasaliaUtil;
using ServerEmulator2;
using Xunit;

namespace IxmeLix.Tests
{
    public class KeyManagementTests
    {
        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        [Fact]
        public void RsaKey_ImportedListedWithItsIdExportedAndDeleted()
        {
            new IniFile().SetValue("ServerKeys", null, null);
            string dir = Path.Combine(Path.GetTempPath(), "IxmeLixKeys" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string keyFile = Path.Combine(dir, "auth.key"), exported = Path.Combine(dir, "exported.key");
            byte[] blob;
            RSAParameters parameters;
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                blob = rsa.ExportCspBlob(true);
                parameters = rsa.ExportParameters(false);
            }
            File.WriteAllBytes(keyFile, blob);

            using (var form = new Form())
            using (var keys = new KeyManagement())
            {
                form.Controls.Add(keys);
                form.Show();
                DialogDriver.Run(() => Call(keys, "ImportKey", "ServerKeys"), keyFile);

                DataGridObject listed = KeyManagement.ListAuthKey.Single();
                string id = Misc.ToHexStr(CRC32.ComputeHash(parameters.Modulus.Reverse().ToArray()));
                Assert.Equal(id, listed.KeyId);
                Assert.Equal("auth", listed.Name);
                Assert.Equal(id, Misc.ToHexStr(KeyManagement.CurrentAuthKey.Id));

                DialogDriver.Run(() => Call(keys, "ExportKey", "ServerKeys"), exported);
                Assert.Equal(blob, File.ReadAllBytes(exported));

                DialogDriver.Run(() => Call(keys, "DeleteSelectedKey", "ServerKeys"), null);
                Assert.Empty(KeyManagement.ListAuthKey);
                form.Close();
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AgentFiles_ListsWhatDeleteAgentRemoves()
        {
            Assert.Equal(new[] { "rpcnet.exe", "rpcnetp.exe", "wpbbin.exe" }, AgentFiles.FileList.ToArray());
            string file = Path.GetTempFileName();
            AgentFiles.FileList.Add(file);
            try
            {
                using (var files = new AgentFiles())
                {
                    files.PollFiles();
                    var list = DialogDriver.Get<ListView>(files, "lvFiles");
                    string[] Row(int i) => list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                    Assert.Equal(new[] { "rpcnet.exe", Path.Combine(@"C:\Windows\System32", "rpcnet.exe"), "No" }, Row(0));
                    Assert.Equal(new[] { file, file, "Yes" }, Row(3));

                    Assert.True(WelveTor.Helper.DeleteFile(file).Result);
                    files.PollFiles();
                    Assert.Equal("No", Row(3)[2]);
                }
            }
            finally
            {
                AgentFiles.FileList.Remove(file);
                File.Delete(file);
            }
        }
    }
}
