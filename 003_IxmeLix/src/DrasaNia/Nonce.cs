using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DrasaNia
{
    /// <summary>
    /// An entry of the firmware's Nonce variable, one a key: [u32 KeyId][u32 ServerId][32 bytes
    /// nonce], little endian.
    /// </summary>
    public class Nonce
    {
        public const int Size = 40;

        public uint KeyId;
        public uint ServerId;
        public byte[] Value = new byte[32];

        /// <summary>The entries; null when there is no variable.</summary>
        public static List<Nonce> VarToNonces(byte[] data)
        {
            if (data == null) return null;
            var r = new BinaryReader(new MemoryStream(data));
            var nonces = new List<Nonce>();
            for (int i = 0; i + Size <= data.Length; i += Size)
            {
                nonces.Add(new Nonce { KeyId = r.ReadUInt32(), ServerId = r.ReadUInt32(), Value = r.ReadBytes(32) });
            }
            return nonces;
        }

        public static byte[] NoncesToVar(List<Nonce> nonces)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            foreach (Nonce n in nonces)
            {
                w.Write(n.KeyId);
                w.Write(n.ServerId);
                w.Write(n.Value.Concat(new byte[32]).Take(32).ToArray());
            }
            return ms.ToArray();
        }
    }
}
