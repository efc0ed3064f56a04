using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using QuasaliaUtil;

namespace CydaVan
{
    /// <summary>
    /// A secure message as the firmware reads it from its mailbox: the SecMsgStruct (312 bytes,
    /// little endian), then the body of MessageSize bytes: the redirect IPv4 addresses (4 bytes
    /// each), IPv6 addresses (16 bytes each) and URLs (u16 length, then UTF-8), then the payload.
    /// Cert holds the signature, made by the server key over the SHA-256 of everything else (the
    /// struct before Cert, then the body); without a key it stays zero.
    /// </summary>
    public class SecMsg
    {
        public static readonly int StructSize = Marshal.SizeOf(typeof(SecMsgStruct));
        static readonly int CertOffset = StructSize - 256;

        /// <summary>The vendors' plug-ins for Extended messages, keyed by their VendorId.</summary>
        public static SortedList<Guid, object> Plugins = new SortedList<Guid, object>();
        static readonly HashSet<string> pluginFiles = new HashSet<string>();

        /// <summary>
        /// Creates, once, every class with a public Guid field VendorId in the assemblies of the
        /// folder, and keeps it in Plugins under its VendorId.
        /// </summary>
        public static void LoadPlugins(string folder)
        {
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                if (!pluginFiles.Add(Path.GetFullPath(file))) continue;
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is ReflectionTypeLoadException || ex is FileLoadException)
                {
                    continue;
                }
                foreach (Type t in types)
                {
                    FieldInfo vendorId = t.GetField("VendorId");
                    if (vendorId?.FieldType != typeof(Guid) || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) continue;
                    object plugin = Activator.CreateInstance(t);
                    Guid id = (Guid)vendorId.GetValue(plugin);
                    if (!Plugins.ContainsKey(id)) Plugins.Add(id, plugin);
                }
            }
        }

        readonly SecMsgParam param;
        readonly QuasaliaKey key;

        public SecMsg(SecMsgParam param, QuasaliaKey key = null)
        {
            this.param = param;
            this.key = key;
        }

        /// <summary>
        /// The mailbox bytes. Throws when the key cannot sign.
        /// </summary>
        public byte[] GetBytes()
        {
            var body = new MemoryStream();
            WriteRedirects(new BinaryWriter(body), param.IPv4List, param.IPv6List, param.UrlList);
            body.Write(param.Payload ?? new byte[0], 0, param.Payload?.Length ?? 0);
            if (body.Length > ushort.MaxValue) throw new ArgumentException("The message is too long.");

            var s = new SecMsgStruct
            {
                ServerId = param.ServerId,
                TimeStamp = param.TimeStamp,
                UUID = param.Uuid.ToByteArray(),
                UpdateIndex = param.UpdateIndex,
                Type = (byte)param.Command,
                RedirectIp4AddrCnt = (byte)(param.IPv4List?.Count ?? 0),
                RedirectIp6AddrCnt = (byte)(param.IPv6List?.Count ?? 0),
                RedirectUrlCnt = (byte)(param.UrlList?.Count ?? 0),
                MessageSize = (ushort)body.Length,
                Manage = param.Manage,
                Esn = new byte[20],
                Cert = new byte[256],
            };
            byte[] esn = Encoding.ASCII.GetBytes(param.Esn ?? "");
            Array.Copy(esn, s.Esn, Math.Min(esn.Length, 20));

            byte[] msg = Misc.ConcatArrays(StructToBytes(s), body.ToArray());
            if (key != null)
            {
                byte[] signature = key.SignHash(SignedHash(msg));
                if (signature == null) throw new CryptographicException("The key cannot sign.");
                Array.Copy(signature, 0, msg, CertOffset, Math.Min(signature.Length, 256));
            }
            return msg;
        }

        /// <summary>
        /// The SHA-256 over a message without its Cert.
        /// </summary>
        public static byte[] SignedHash(byte[] msg)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(msg.Take(CertOffset).Concat(msg.Skip(StructSize)).ToArray());
            }
        }

        /// <summary>
        /// A summary, a blank line, then the detail. Null gives a note that there is no message.
        /// </summary>
        public string Parse(byte[] msg)
        {
            if (msg == null || msg.Length == 0) return "No message";
            if (msg.Length < StructSize) return "Message is too short: " + msg.Length + " bytes\r\n\r\n" + Misc.Bin2HexText(msg, true);

            SecMsgStruct s = Misc.ByteArrayToStructure<SecMsgStruct>(msg);
            var type = (QuasaliaMessageType)s.Type;
            var text = new StringBuilder();
            text.AppendFormat("Type: {0} ({1})\r\n", Enum.IsDefined(typeof(QuasaliaMessageType), type) ? type.ToString() : "Unknown", s.Type);
            text.AppendFormat("ServerId: 0x{0:x8}\r\n", s.ServerId);
            text.AppendFormat("ESN: {0}\r\n", Encoding.ASCII.GetString(s.Esn).TrimEnd('\0'));
            text.AppendFormat("UUID: {0}\r\n", new Guid(s.UUID));
            text.AppendFormat("TimeStamp: {0}, UpdateIndex: {1}, Manage: {2}\r\n", s.TimeStamp, s.UpdateIndex, s.Manage);
            text.AppendFormat("Payload: {0} bytes, signed: {1}\r\n\r\n", s.MessageSize, s.Cert.Any(b => b != 0) ? "yes" : "no");

            var r = new BinaryReader(new MemoryStream(msg, StructSize, msg.Length - StructSize));
            try
            {
                ReadRedirects(r, s.RedirectIp4AddrCnt, s.RedirectIp6AddrCnt, s.RedirectUrlCnt, text);
                byte[] payload = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
                text.AppendFormat("Payload:\r\n{0}\r\n", Misc.Bin2HexText(payload, true));
                // An Extended payload is the vendor's GUID, then bytes its plug-in describes.
                if (type == QuasaliaMessageType.Extended && payload.Length >= 16 && Plugins.TryGetValue(new Guid(payload.Take(16).ToArray()), out object plugin))
                {
                    text.AppendFormat("{0}\r\n", plugin.GetType().GetMethod("ParsePayload")?.Invoke(plugin, new object[] { payload.Skip(16).ToArray() }));
                }
            }
            catch (EndOfStreamException)
            {
                text.Append("The body is truncated.\r\n");
            }
            text.AppendFormat("Cert:\r\n{0}\r\n", Misc.Bin2HexText(s.Cert, false));
            return text.ToString();
        }

        /// <summary>The redirect lists, as the message and the AuthBlob carry them.</summary>
        internal static void WriteRedirects(BinaryWriter w, List<uint> ipv4, List<byte[]> ipv6, List<string> urls)
        {
            foreach (uint ip in ipv4 ?? new List<uint>()) w.Write(ip);
            foreach (byte[] ip in ipv6 ?? new List<byte[]>()) w.Write(ip, 0, 16);
            foreach (string url in urls ?? new List<string>())
            {
                byte[] b = Encoding.UTF8.GetBytes(url);
                w.Write((ushort)b.Length);
                w.Write(b);
            }
        }

        internal static void ReadRedirects(BinaryReader r, int ipv4Count, int ipv6Count, int urlCount, StringBuilder text)
        {
            for (int i = 0; i < ipv4Count; i++) text.AppendFormat("Redirect IPv4: {0}\r\n", new IPAddress(ReadExactly(r, 4)));
            for (int i = 0; i < ipv6Count; i++) text.AppendFormat("Redirect IPv6: {0}\r\n", new IPAddress(ReadExactly(r, 16)));
            for (int i = 0; i < urlCount; i++) text.AppendFormat("Redirect URL: {0}\r\n", Encoding.UTF8.GetString(ReadExactly(r, r.ReadUInt16())));
        }

        internal static byte[] ReadExactly(BinaryReader r, int count)
        {
            byte[] b = r.ReadBytes(count);
            if (b.Length < count) throw new EndOfStreamException();
            return b;
        }

        internal static byte[] StructToBytes<T>(T value) where T : struct
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }

        /// <summary>
        /// The payload of a Lock or OfflineLock message: [ActionId 16][u16 Version][u16 Mechanism],
        /// then info records: the passcode's records for the chosen method, OfflineLockCode, then
        /// Records. Sha256Salt hashes the salt followed by the passcode.
        /// </summary>
        public class LockMsg
        {
            public enum PasscodeMethod
            {
                Sha256NoSalt,
                Sha256Salt,
                PbKdf2Sha256,
            }

            public Guid ActionId;
            public ushort Version;
            public ushort Mechanism;
            public PasscodeMethod PassMethod;
            public byte[] UnlockCode;
            public byte[] Salt;
            public byte[] OfflineLockCode;
            public uint Iterations;
            public List<InfoRecord> Records = new List<InfoRecord>();

            public byte[] Export()
            {
                byte[] code = UnlockCode ?? new byte[0];
                var recs = new List<InfoRecord>();
                using (var sha = SHA256.Create())
                {
                    switch (PassMethod)
                    {
                        case PasscodeMethod.Sha256NoSalt:
                            recs.Add(new InfoRecord(InfoType.UnlockHash, sha.ComputeHash(code)));
                            break;
                        case PasscodeMethod.Sha256Salt:
                            recs.Add(new InfoRecord(InfoType.UnlockSalt, Salt));
                            recs.Add(new InfoRecord(InfoType.UnlockHash, sha.ComputeHash(Misc.ConcatArrays(Salt, code))));
                            break;
                        case PasscodeMethod.PbKdf2Sha256:
                            recs.Add(new InfoRecord(InfoType.UnlockPbKdf2Digest, Crypto.Pbkdf2Sha256(code, Salt, (int)Iterations)));
                            recs.Add(new InfoRecord(InfoType.UnlockSalt, Salt));
                            recs.Add(new InfoRecord(InfoType.UnlockIterations, Iterations));
                            break;
                    }
                }
                if (OfflineLockCode != null) recs.Add(new InfoRecord(InfoType.OfflineLockCode, OfflineLockCode));
                recs.AddRange(Records);

                var ms = new MemoryStream();
                var w = new BinaryWriter(ms);
                w.Write(ActionId.ToByteArray());
                w.Write(Version);
                w.Write(Mechanism);
                w.Write(InfoRecord.GetBytes(recs));
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The payload of a RevokeAuthKey message: [ActionId 16], then a RevokeKeyList record of
        /// u32 key ids.
        /// </summary>
        public class RevokeAuthKeyMsg
        {
            public static byte[] Export(Guid actionId, List<uint> keyIds)
            {
                byte[] ids = (keyIds ?? new List<uint>()).SelectMany(BitConverter.GetBytes).ToArray();
                return Misc.ConcatArrays(actionId.ToByteArray(), new InfoRecord(InfoType.RevokeKeyList, ids).GetBytes());
            }
        }
    }
}
