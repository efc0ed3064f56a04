using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CydaVan;
using DrasaNia;
using ServerEmulator2;
using Xunit;

namespace IxmeLix.Tests
{
    public class AblStatusTests
    {
        [Fact]
        public void ConfigurePayload_BuiltFromTheFieldsAndRefusedWithoutPasscode()
        {
            using (var fw = new FwStatus(VarEmu.ReadVariable))
            using (var abl = new AblStatus(fw))
            {
                var configure = abl.AblMsgConfigureControl;
                void Set(string box, string text) => DialogDriver.Get<TextBox>(configure, box).Text = text;
                Set("txtPasscode", "1234");
                Set("txtIterations", "1000");
                Set("txtSalt", "saltsalt");
                DialogDriver.Get<CheckBox>(configure, "chkBase64").Checked = false;
                DialogDriver.Get<CheckBox>(configure, "chkManualRescueKey").Checked = false;
                DialogDriver.Get<CheckBox>(configure, "chkIncludeManifest").Checked = false;
                Set("txtHotkeyTimeout", "5");
                Set("txtHotkeyScanCode", "0x3b");
                Set("txtHotkeyUnicodeChar", "0");
                Set("txtPasscodeTimeout", "30");
                Set("txtPasscodeAttemps", "3");
                Set("txtLoadImgHash", new string('a', 64));
                Set("txtFwNetBaseUrl", "https://fw.test");
                Set("txtLoadImgFlags", "1");
                Set("txtLoadImgExec", "boot.efi");
                Set("txtUbgReboots", "2");

                byte[] payload = configure.PayloadConfigure;
                Assert.Equal((uint)QuasaliaBtlMessageType.Configure, BitConverter.ToUInt32(payload, 16));
                var records = InfoRecord.GetRecords(payload.Skip(24).ToArray());
                Assert.Equal(new[] { InfoType.BtlAuthCode, InfoType.BtlFwnetServer, InfoType.BtlLoadedImage, InfoType.BtlUbgConfig }, records.Select(r => r.Type).ToArray());

                byte[] rescueKey;
                using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes("1234"), Encoding.ASCII.GetBytes("saltsalt"), 1000, HashAlgorithmName.SHA256)) rescueKey = kdf.GetBytes(32);
                Assert.Equal(rescueKey, records[0].Data.Skip(16).Take(32).ToArray());
                Assert.Equal("https://fw.test", Encoding.Unicode.GetString(records[1].Data));

                Set("txtPasscode", "");
                byte[] refused = new byte[0];
                DialogDriver.Run(() => refused = configure.PayloadConfigure, null);
                Assert.Null(refused);
            }
        }

        static byte[] BigEndian(params (long value, int size)[] fields) =>
            fields.SelectMany(f => Enumerable.Range(0, f.size).Select(i => (byte)(f.value >> (8 * (f.size - 1 - i))))).ToArray();

        [Fact]
        public void AsymEncrypt_ToATpmRsaKey_DecryptsWithThatKey()
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                byte[] modulus = rsa.ExportParameters(false).Modulus;
                byte[] area = BigEndian((0x0001, 2), (0x000B, 2), (0x00060072, 4), (0, 2), (0x0010, 2), (0x0010, 2), (2048, 2), (0, 4), (modulus.Length, 2)).Concat(modulus).ToArray();
                var key = new Tpm2Key(BigEndian((area.Length, 2)).Concat(area).ToArray());
                Assert.Equal(Tpm2Lib.TpmAlgId.Rsa, key.TpmPublic.type);

                byte[] secret = Encoding.ASCII.GetBytes("rescue key records");
                byte[] encrypted = Crypto.AsymEncrypt(secret, key);
                Assert.Equal(secret, rsa.Decrypt(encrypted, true));
                Assert.Null(Crypto.AsymEncrypt(new byte[1024], key));
            }
        }

        [Fact]
        public void BootLoaderStatusAndState_ParsedFromVariables()
        {
            byte[] status = new byte[] { 0, 0, 0x1A, 0x80, (byte)QuasaliaBtlMessageType.Configure, 0, 0, 0 }
                .Concat(new InfoRecord(InfoType.BtlStatusPlaybook, 7u).GetBytes()).ToArray();
            string text = new QuasaliaBtlStatusVariable().Parse(status);
            Assert.Contains("Status: 0x0000 [Success]", text);
            Assert.Contains("EfiStatus: 0x801a [EFI_SECURITY_VIOLATION]", text);
            Assert.Contains("Last message: Configure", text);
            Assert.Contains("BtlStatusPlaybook (0x9002), 4 bytes: 0x00000007", text);

            Assert.StartsWith("State: 1 [Provisioned]", new QuasaliaBtlStateVariable().Parse(BitConverter.GetBytes(1u)));
            Assert.Null(new QuasaliaBtlStateVariable().Parse(null));
        }
    }
}
