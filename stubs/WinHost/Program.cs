// Stand-in for the firmware emulation host (WinHost.exe) that IxmeLix starts in its emulated
// variables folder. It is not the emulator: it plays the firmware's part in the variables'
// layouts (DrasaNia.QuasaliaStatus2, DrasaNia.Nonce) and checks no signatures.
//
// VarEmu deletes every *.bin before it starts the host, so the host keeps its state in the
// folder WinHost.state beside it: vars/ (its variables) and mailbox/ (what the tool left). At each
// start it applies the saved mailboxes (AuthKeyMailbox: the auth key becomes ready and gets a
// nonce; MessageMailbox: FactoryActivate and Activate activate, Deactivate and Refurbish
// deactivate, the others are acknowledged), writes its variables, each file whole, and
// WinHostBootEnd.bin last. A mailbox the tool writes, or Enter on the console, is the submit: the
// host saves the variables and exits, and VarEmu starts it again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using CydaVan;
using DrasaNia;
using QuasaliaUtil;

namespace WinHost
{
    static class Program
    {
        static readonly string[] Mailboxes = { "AuthKeyMailbox", "MessageMailbox" };
        static readonly string State = Path.GetFullPath("WinHost.state");
        static readonly string Vars = Path.Combine(State, "vars");
        static readonly string Saved = Path.Combine(State, "mailbox");

        static void Main()
        {
            Directory.CreateDirectory(Vars);
            Directory.CreateDirectory(Saved);
            Boot();

            var submit = new ManualResetEvent(false);
            new Thread(() => { if (Console.In.ReadLine() != null) submit.Set(); }) { IsBackground = true }.Start();
            Console.WriteLine("WinHost stand-in running in {0}. Press Enter, or write a mailbox, to submit.", Environment.CurrentDirectory);
            while (!submit.WaitOne(200))
            {
                if (Mailboxes.Any(m => File.Exists(m + ".bin")))
                {
                    // The tool's write finishes, and VarEmu.WinHostSubmit starts waiting for the exit.
                    Thread.Sleep(1500);
                    break;
                }
            }
            Shutdown();
        }

        /// <summary>Keeps the variables and the mailboxes for the next start.</summary>
        static void Shutdown()
        {
            foreach (string file in Directory.GetFiles(".", "*.bin"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (name == "WinHostBootEnd") continue;
                string target = Path.Combine(Mailboxes.Contains(name) ? Saved : Vars, name + ".bin");
                File.Copy(file, target, true);
            }
        }

        static void Boot()
        {
            byte[] raw = ReadVar("QuasaliaStatus");
            var status = QuasaliaStatus2.FromBytes(raw) ?? NewStatus();
            var nonces = Nonce.VarToNonces(ReadVar("Nonce")) ?? new List<Nonce>();
            status.Status = QuasaliaStatus.SUCCESS;
            status.EfiStatus = (ushort)EFI_STATUS.SUCCESS;

            string authKeyMailbox = Path.Combine(Saved, "AuthKeyMailbox.bin");
            if (File.Exists(authKeyMailbox))
            {
                ApplyAuthBlob(File.ReadAllBytes(authKeyMailbox), status, nonces);
                File.Delete(authKeyMailbox);
            }
            string messageMailbox = Path.Combine(Saved, "MessageMailbox.bin");
            if (File.Exists(messageMailbox))
            {
                ApplyMessage(File.ReadAllBytes(messageMailbox), status);
                File.Delete(messageMailbox);
            }

            File.WriteAllBytes(Path.Combine(Vars, "QuasaliaStatus.bin"), status.GetBytes());
            if (nonces.Count > 0) File.WriteAllBytes(Path.Combine(Vars, "Nonce.bin"), Nonce.NoncesToVar(nonces));

            // QuasaliaStatus.bin first, the others after it, WinHostBootEnd.bin last.
            foreach (string file in Directory.GetFiles(Vars, "*.bin").OrderBy(f => Path.GetFileName(f) == "QuasaliaStatus.bin" ? 0 : 1))
            {
                WriteWhole(Path.GetFileName(file), File.ReadAllBytes(file));
            }
            WriteWhole("WinHostBootEnd.bin", new byte[] { 1 });
        }

        static QuasaliaStatus2 NewStatus()
        {
            var random = new Random();
            return new QuasaliaStatus2
            {
                SecureInterfaceSupported = true,
                PlatformId = (uint)PlatformId.General,
                ProductVersionMaj = 8,
                ProductVersionMin = 0,
                DeviceUuid = Guid.NewGuid(),
                Esn = new string(Enumerable.Range(0, 20).Select(_ => "0123456789ABCDEF"[random.Next(16)]).ToArray()),
            };
        }

        static byte[] ReadVar(string name)
        {
            string path = Path.Combine(Vars, name + ".bin");
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>The auth key in the AuthBlob becomes ready, with a new nonce for its key id.</summary>
        static void ApplyAuthBlob(byte[] blob, QuasaliaStatus2 status, List<Nonce> nonces)
        {
            int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(AuthBlobStruct));
            if (blob.Length < headerSize)
            {
                status.Status = 1;
                return;
            }
            var header = Misc.ByteArrayToStructure<AuthBlobStruct>(blob);
            int offset = headerSize + 4 * header.RevokedKeysCnt;
            var revoked = Enumerable.Range(0, header.RevokedKeysCnt).Select(i => BitConverter.ToUInt32(blob, headerSize + 4 * i)).ToList();
            // The redirect lists are skipped to reach the key: 4 bytes an IPv4, 16 an IPv6, and
            // a u16 length before each URL.
            offset += 4 * header.RedirectIp4AddrCnt + 16 * header.RedirectIp6AddrCnt;
            for (int i = 0; i < header.RedirectUrlCnt; i++) offset += 2 + BitConverter.ToUInt16(blob, offset);
            byte[] key = blob.Skip(offset).Take((int)header.AuthKeyDataSize).ToArray();
            // Key ids are the CRC of the public key: an RSA modulus taken little endian.
            uint keyId = CRC32.ComputeHash(header.CryptoMechanism == 1 ? Misc.Reverse(key) : key);

            nonces.RemoveAll(n => n.KeyId == keyId || revoked.Contains(n.KeyId));
            var nonce = new Nonce { KeyId = keyId, ServerId = header.ServerId };
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(nonce.Value);
            nonces.Add(nonce);
            status.AuthKeyReady = true;
            status.ServerId = header.ServerId;
            status.LastAuthBlobTime = (uint)Misc.DateTimeToUnixTimestamp(DateTime.UtcNow);
            Console.WriteLine("AuthBlob applied: key 0x{0:x8}", keyId);
        }

        static void ApplyMessage(byte[] msg, QuasaliaStatus2 status)
        {
            if (msg.Length < SecMsg.StructSize)
            {
                status.Status = 1;
                return;
            }
            var type = (QuasaliaMessageType)Misc.ByteArrayToStructure<SecMsgStruct>(msg).Type;
            if (type == QuasaliaMessageType.FactoryActivate || type == QuasaliaMessageType.Activate) status.Activated = true;
            if (type == QuasaliaMessageType.Deactivate || type == QuasaliaMessageType.Refurbish) status.Activated = false;
            Console.WriteLine("Message applied: {0}", type);
        }

        static void WriteWhole(string name, byte[] data)
        {
            string temp = name + ".tmp";
            File.WriteAllBytes(temp, data);
            if (File.Exists(name)) File.Delete(name);
            File.Move(temp, name);
        }
    }
}
