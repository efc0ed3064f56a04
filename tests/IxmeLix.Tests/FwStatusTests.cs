using System;
using System.IO;
using CydaVan;
using DrasaNia;
using ServerEmulator2;
using Xunit;

namespace IxmeLix.Tests
{
    /// <summary>
    /// Runs FwStatus on emulated variables in a folder of its own.
    /// </summary>
    [Collection("Emulated")]
    public class FwStatusTests : EmulatedFolder
    {

        [Fact]
        public void SendMessage_WritesTheMailboxThatSecMsgParsesBack()
        {
            var status = new QuasaliaStatus2 { Esn = "ESN01234567890123456", DeviceUuid = Guid.NewGuid() };
            File.WriteAllBytes(Path.Combine(dir, "QuasaliaStatus.bin"), status.GetBytes());
            using (var fw = new FwStatus(VarEmu.ReadVariable))
            {
                fw.UpdateVars();
                Assert.True(fw.SendMessage("FactoryActivate", null, 0x42));
                Assert.True(fw.MessageMailboxSet);
            }

            string text = new SecMsg(null).Parse(File.ReadAllBytes(Path.Combine(dir, "MessageMailbox.bin")));
            Assert.Contains("Type: FactoryActivate (105)", text);
            Assert.Contains("ServerId: 0x00000042", text);
        }

        [Fact]
        public void UpdateVars_ReportsTheQuasaliaStatusVariable()
        {
            var uuid = Guid.NewGuid();
            var status = new QuasaliaStatus2
            {
                Status = 3, EfiStatus = 0x801A, Activated = true, AuthKeyReady = false, SecureInterfaceSupported = true,
                PlatformId = (uint)PlatformId.General, ServerId = 0x77, ProductVersionMaj = 8, ProductVersionMin = 2,
                DeviceUuid = uuid, Esn = "ABCDEFGHIJ0123456789", LastAuthBlobTime = 86400,
            };
            File.WriteAllBytes(Path.Combine(dir, "QuasaliaStatus.bin"), status.GetBytes());
            File.WriteAllBytes(Path.Combine(dir, "Nonce.bin"), Nonce.NoncesToVar(new System.Collections.Generic.List<Nonce> { new Nonce { KeyId = 5, ServerId = 0x77 } }));

            bool raised = false;
            using (var fw = new FwStatus(VarEmu.ReadVariable))
            {
                fw.OnUpdateVars += (s, e) => raised = true;
                fw.UpdateVars();

                Assert.True(raised);
                Assert.Equal(3, fw.Status);
                Assert.Equal(0x801A, fw.EfiStatus);
                Assert.True(fw.QuasaliaStatus_Activated);
                Assert.False(fw.QuasaliaStatus_AuthKeyReady);
                Assert.True(fw.SecureInterfaceSupported);
                Assert.Equal(1u, fw.PlatformId);
                Assert.Equal(0x77u, fw.ServerId);
                Assert.Equal("8.2", fw.ProductVersionAsString);
                Assert.Equal(uuid, fw.DeviceUUID);
                Assert.Equal("ABCDEFGHIJ0123456789", fw.DeviceESN);
                Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), fw.LastAuthBlobTime);
                Assert.Equal(5u, Nonce.VarToNonces(fw.VarNonce)[0].KeyId);
            }
        }

        [Fact]
        public void LaunchPanel_RejectsAMessageWithNoApplication()
        {
            new QuasaliaUtil.IniFile().SetValue("LaunchApp", null, null);
            using (var fw = new FwStatus(VarEmu.ReadVariable))
            using (var panel = new SecMsgLaunch(fw))
            {
                Assert.False(((Func<bool>)panel.Tag)());
                Assert.Contains("not configured", fw.EmulatorStatus.Text);
            }
        }
    }
}
