using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CydaVan;
using DrasaNia;
using Xunit;

namespace IxmeLix.Tests
{
    public class FirmwareDataTests
    {
        [Fact]
        public void InfoRecords_RoundTripAndParseNamesTheTypes()
        {
            QuasaliaStatus2.RegisterInfoHandler();
            var records = new List<InfoRecord>
            {
                new InfoRecord(InfoType.Timeout, (ushort)30),
                new InfoRecord(InfoType.ConfigFlags, 0x11u),
                new InfoRecord(InfoType.SecMsgStatus, (ushort)2),
                new InfoRecord(InfoType.LockMessage, new byte[] { 1, 2, 3 }),
            };
            byte[] bytes = InfoRecord.GetBytes(records);

            Assert.Equal(10u, BitConverter.ToUInt32(bytes, 0));
            Assert.Equal((uint)InfoType.Timeout, BitConverter.ToUInt32(bytes, 4));
            var back = InfoRecord.GetRecords(bytes);
            Assert.Equal(bytes, InfoRecord.GetBytes(back));

            var writer = new StringWriter();
            string text = InfoRecord.Parse(back, writer, true);
            Assert.Equal(text, writer.ToString());
            Assert.Contains("Timeout (0x0005), 2 bytes: 0x001e", text);
            Assert.Contains("ConfigFlags (0x0002), 4 bytes: 0x00000011", text);
            Assert.Contains("SecMsgStatus (0x8003), 2 bytes: 0x0002: Invalid signature", text);
            Assert.Contains("LockMessage", text);
        }

        [Fact]
        public void InfoRecords_TruncatedRecordEndsTheList()
        {
            byte[] bytes = new InfoRecord(InfoType.Timeout, (ushort)1).GetBytes().Concat(new byte[] { 50, 0, 0, 0, 5, 0, 0, 0, 1 }).ToArray();
            Assert.Single(InfoRecord.GetRecords(bytes));
        }

        [Fact]
        public void SecMsg_BuiltThenParsedBack()
        {
            var param = new SecMsgParam(QuasaliaMessageType.Refurbish)
            {
                Esn = "ABCDE12345FGHIJ67890",
                ServerId = 0x1234,
                Uuid = Guid.NewGuid(),
                UrlList = new List<string> { "https://example.test" },
                Payload = new byte[] { 0xde, 0xad },
            };
            byte[] msg = new SecMsg(param).GetBytes();

            Assert.Equal(312 + 2 + 20 + 2, msg.Length);
            Assert.Equal((byte)QuasaliaMessageType.Refurbish, msg[28]);
            string text = new SecMsg(null, null).Parse(msg);
            string summary = text.Substring(0, text.IndexOf("\r\n\r\n"));
            Assert.Contains("Type: Refurbish (60)", summary);
            Assert.Contains("ESN: ABCDE12345FGHIJ67890", summary);
            Assert.Contains("UUID: " + param.Uuid, summary);
            Assert.Contains("Payload: 24 bytes, signed: no", summary);
            Assert.Contains("Redirect URL: https://example.test", text);
            Assert.Contains("de ad", text);
        }

        static List<InfoRecord> LockRecords(SecMsg.LockMsg.PasscodeMethod method)
        {
            var msg = new SecMsg.LockMsg
            {
                ActionId = Guid.NewGuid(),
                PassMethod = method,
                UnlockCode = Encoding.ASCII.GetBytes("1234"),
                Salt = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray(),
                Iterations = 1000,
                OfflineLockCode = Encoding.ASCII.GetBytes("9999"),
            };
            msg.Records.Add(new InfoRecord(InfoType.Timeout, (ushort)5));
            byte[] bytes = msg.Export();
            Assert.Equal(msg.ActionId, new Guid(bytes.Take(16).ToArray()));
            return InfoRecord.GetRecords(bytes.Skip(20).ToArray());
        }

        [Fact]
        public void LockMsg_ExportsTheRecordsOfEachPasscodeMethod()
        {
            byte[] salt = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            using (var sha = SHA256.Create())
            {
                var plain = LockRecords(SecMsg.LockMsg.PasscodeMethod.Sha256NoSalt);
                Assert.Equal(new[] { InfoType.UnlockHash, InfoType.OfflineLockCode, InfoType.Timeout }, plain.Select(r => r.Type).ToArray());
                Assert.Equal(sha.ComputeHash(Encoding.ASCII.GetBytes("1234")), plain[0].Data);

                var salted = LockRecords(SecMsg.LockMsg.PasscodeMethod.Sha256Salt);
                Assert.Equal(new[] { InfoType.UnlockSalt, InfoType.UnlockHash, InfoType.OfflineLockCode, InfoType.Timeout }, salted.Select(r => r.Type).ToArray());
                Assert.Equal(sha.ComputeHash(salt.Concat(Encoding.ASCII.GetBytes("1234")).ToArray()), salted[1].Data);
            }

            var kdf = LockRecords(SecMsg.LockMsg.PasscodeMethod.PbKdf2Sha256);
            Assert.Equal(new[] { InfoType.UnlockPbKdf2Digest, InfoType.UnlockSalt, InfoType.UnlockIterations, InfoType.OfflineLockCode, InfoType.Timeout }, kdf.Select(r => r.Type).ToArray());
            Assert.Equal(Crypto.Pbkdf2Sha256PasscodeHash("1234", salt, 1000), kdf[0].Data);
            Assert.Equal(1000u, BitConverter.ToUInt32(kdf[2].Data, 0));
        }

        [Fact]
        public void QuasaliaStatus_TextForSuccessAndErrors()
        {
            Assert.Equal("Success", QuasaliaStatus.InterpretStatus(QuasaliaStatus.SUCCESS, false, 0));
            Assert.Equal("Invalid nonce", QuasaliaStatus.InterpretStatus(3, false, 0));
            Assert.Equal("Unknown status", QuasaliaStatus.InterpretStatus(0x7777, false, 0));
            Assert.Equal("EFI_SECURITY_VIOLATION", QuasaliaStatus.InterpretEfiStatus(0x801A, false));
            Assert.Equal("0x800e: EFI_NOT_FOUND (error)", QuasaliaStatus.InterpretEfiStatus(0x800E, true));
        }

        [Fact]
        public void Nonce_EntriesFromAVariable()
        {
            byte[] var = new byte[2 * Nonce.Size + 3];
            BitConverter.GetBytes(0xAABBCCDDu).CopyTo(var, 0);
            BitConverter.GetBytes(7u).CopyTo(var, 4);
            var[8] = 0x55;
            BitConverter.GetBytes(0x11223344u).CopyTo(var, 40);
            BitConverter.GetBytes(9u).CopyTo(var, 44);

            var nonces = Nonce.VarToNonces(var);
            Assert.Equal(2, nonces.Count);
            Assert.Equal(0xAABBCCDDu, nonces[0].KeyId);
            Assert.Equal(7u, nonces[0].ServerId);
            Assert.Equal(0x55, nonces[0].Value[0]);
            Assert.Equal(0x11223344u, nonces[1].KeyId);
            Assert.Equal(9u, nonces[1].ServerId);
            Assert.Null(Nonce.VarToNonces(null));
        }
    }
}
