using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using QuasaliaUtil;

namespace CydaVan
{
    /// <summary>
    /// The AuthBlob the server writes to the AuthKeyMailbox: the AuthBlobStruct (32 bytes, little
    /// endian), the revoked key ids (u32 each), the redirect lists as SecMsg carries them, the
    /// auth key's public key (AuthKeyDataSize bytes), then the server key's signature over the
    /// SHA-256 of everything before it.
    /// </summary>
    public class AuthBlob
    {
        public AuthBlobStruct Header;
        public List<uint> RevokedKeys = new List<uint>();
        public List<uint> IPv4List = new List<uint>();
        public List<byte[]> IPv6List = new List<byte[]>();
        public List<string> UrlList = new List<string>();
        public byte[] AuthKeyData = new byte[0];

        /// <summary>The signed blob. Throws when the server key cannot sign.</summary>
        public byte[] GetBytes(QuasaliaKey serverKey)
        {
            Header.RevokedKeysCnt = (byte)RevokedKeys.Count;
            Header.RedirectIp4AddrCnt = (byte)IPv4List.Count;
            Header.RedirectIp6AddrCnt = (byte)IPv6List.Count;
            Header.RedirectUrlCnt = (byte)UrlList.Count;
            Header.AuthKeyDataSize = (uint)AuthKeyData.Length;

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(SecMsg.StructToBytes(Header));
            foreach (uint id in RevokedKeys) w.Write(id);
            SecMsg.WriteRedirects(w, IPv4List, IPv6List, UrlList);
            w.Write(AuthKeyData);

            byte[] signature;
            using (var sha = SHA256.Create())
            {
                signature = serverKey.SignHash(sha.ComputeHash(ms.ToArray()));
            }
            if (signature == null) throw new CryptographicException("The server key cannot sign.");
            w.Write(signature);
            return ms.ToArray();
        }

        /// <summary>
        /// A summary, a blank line, then the detail. Null gives a note that there is no blob.
        /// </summary>
        public string Parse(byte[] blob)
        {
            int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(AuthBlobStruct));
            if (blob == null || blob.Length == 0) return "No AuthBlob";
            if (blob.Length < headerSize) return "AuthBlob is too short: " + blob.Length + " bytes\r\n\r\n" + Misc.Bin2HexText(blob, true);

            AuthBlobStruct h = Misc.ByteArrayToStructure<AuthBlobStruct>(blob);
            var text = new StringBuilder();
            text.AppendFormat("AuthBlob: PlatformId 0x{0:x8}, ServerId 0x{1:x8}\r\n", h.PlatformId, h.ServerId);
            text.AppendFormat("Created: {0}, Expires: {1}\r\n", Unix(h.CreationTime), Unix(h.ExpirationTime));
            text.AppendFormat("CryptoMechanism: {0}, MaxBootCount: {1}, Capabilities: 0x{2:x2}, ApiVersion: 0x{3:x4}\r\n", h.CryptoMechanism, h.MaxBootCount, h.CapabilitiesFlags, h.ApiVersion);
            text.AppendFormat("AuthKey: {0} bytes\r\n\r\n", h.AuthKeyDataSize);

            var r = new BinaryReader(new MemoryStream(blob, headerSize, blob.Length - headerSize));
            try
            {
                for (int i = 0; i < h.RevokedKeysCnt; i++) text.AppendFormat("Revoked key: 0x{0:x8}\r\n", r.ReadUInt32());
                SecMsg.ReadRedirects(r, h.RedirectIp4AddrCnt, h.RedirectIp6AddrCnt, h.RedirectUrlCnt, text);
                byte[] key = SecMsg.ReadExactly(r, (int)h.AuthKeyDataSize);
                text.AppendFormat("AuthKey data (id 0x{0:x8}):\r\n{1}\r\n", CRC32.ComputeHash(key), Misc.Bin2HexText(key, false));
                byte[] signature = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
                text.AppendFormat("Signature: {0} bytes\r\n{1}\r\n", signature.Length, Misc.Bin2HexText(signature, false));
            }
            catch (EndOfStreamException)
            {
                text.Append("The AuthBlob is truncated.\r\n");
            }
            return text.ToString();
        }

        static string Unix(uint seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToString("u");
        }
    }
}
