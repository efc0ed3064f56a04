using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydaVan;
using Newtonsoft.Json;
using Xunit;
using static IxmeLix.SecureLocalCommunication;

namespace IxmeLix.Tests
{
    public class SecureLocalCommunicationTests
    {
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        [Fact]
        public void Manifest_ExportedThenImportedBackUnchanged()
        {
            string file = Path.GetTempFileName();
            using (var slc = new SecureLocalCommunication())
            {
                var manifest = DialogDriver.Get<FeatureManifest>(slc, "_manifest");
                var feature = new Feature { FeatureId = Guid.NewGuid(), Name = "Telemetry", Flags = 3, EncryptionKey = Feature.GenerateKey() };
                feature.DataSources.Add(new DataSource { Id = Guid.NewGuid(), Type = 1, Flags = 2, MinSize = 4, MaxSize = 64, Name = "Log", Location = new[] { @"C:\Logs\a.log" } });
                manifest.Features.Add(feature);
                string before = JsonConvert.SerializeObject(manifest);

                DialogDriver.Run(() => Call(slc, "SaveToFile", file), null);
                DialogDriver.Run(() => Call(slc, "btnNew_Click", null, EventArgs.Empty), null);
                Assert.Empty(DialogDriver.Get<FeatureManifest>(slc, "_manifest").Features);

                DialogDriver.Run(() => Call(slc, "btnImportJson_Click", null, EventArgs.Empty), file);
                Assert.Equal(before, JsonConvert.SerializeObject(DialogDriver.Get<FeatureManifest>(slc, "_manifest")));
            }
            File.Delete(file);
        }

        static bool Refused(Control details, string box, string text)
        {
            var args = new CancelEventArgs();
            DialogDriver.Get<TextBox>(details, box).Text = text;
            DialogDriver.Run(() => Call(details, box + "_Validating", null, args), null);
            return args.Cancel;
        }

        [Fact]
        public void FeatureAndDataSourceChecks_RefuseBadInput()
        {
            var source = new DataSource { Id = Guid.NewGuid() };
            using (var feature = new FeatureDetails())
            using (var dataSource = new DataSourceDetails())
            {
                feature.LoadFeature(new Feature { FeatureId = Guid.NewGuid(), Name = "F" });
                Assert.True(Refused(feature, "txtFlags", "not a number"));
                Assert.False(Refused(feature, "txtFlags", "0x10"));

                dataSource.LoadDataSource(source);
                Assert.True(Refused(dataSource, "txtFlags", "0x1ff"));
                Assert.False(Refused(dataSource, "txtFlags", "0x7f"));
                Assert.Equal(0x7f, source.Flags);
            }
        }

        [Fact]
        public void Plugins_LoadedFromThePluginsFolderDescribeExtendedMessages()
        {
            SecMsg.LoadPlugins(Path.Combine(Root, "003_IxmeLix", "bin", "Debug", "net48", "Plugins"));
            var vendor = new Guid("95580375-4309-47be-9026-cb79d2f0eb71");
            Assert.True(SecMsg.Plugins.TryGetValue(vendor, out object plugin));
            Assert.Equal("PriroRia", plugin.GetType().GetField("Name").GetValue(plugin));

            var param = new SecMsgParam(QuasaliaMessageType.Extended) { Payload = vendor.ToByteArray().Concat(new byte[] { 0x01, 0xab }).ToArray() };
            Assert.Contains("PriroRia command, 2 bytes: 01 ab", new SecMsg(null).Parse(new SecMsg(param).GetBytes()));
        }
    }
}
