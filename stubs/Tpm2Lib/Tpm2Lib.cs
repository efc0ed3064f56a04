// Stand-in for Microsoft's TPM 2.0 library (Tpm2Lib), not served here: only the algorithm ids
// and the public-area parsing that IxmeLix calls.
using System;
using System.IO;

namespace Tpm2Lib
{
    public enum TpmAlgId : ushort
    {
        None = 0x0000,
        First = 0x0001,
        Rsa = 0x0001,
        Sha1 = 0x0004,
        Hmac = 0x0005,
        Aes = 0x0006,
        KeyedHash = 0x0008,
        Sha256 = 0x000B,
        Sha384 = 0x000C,
        Sha512 = 0x000D,
        Null = 0x0010,
        Ecc = 0x0023,
        Symcipher = 0x0025,
    }

    /// <summary>
    /// The public area of a TPM key (TPMT_PUBLIC) for RSA and ECC keys.
    /// </summary>
    public class TpmPublic
    {
        public TpmAlgId type;
        public TpmAlgId nameAlg;
        public uint objectAttributes;
        public byte[] authPolicy;
        public ushort keyBits;
        public uint exponent;
        public ushort curveID;
        /// <summary>RSA: the modulus. ECC: the point's X.</summary>
        public byte[] unique;
        /// <summary>ECC: the point's Y.</summary>
        public byte[] uniqueY;

        /// <summary>
        /// Reads a TPM2B_PUBLIC (big-endian size, then TPMT_PUBLIC).
        /// </summary>
        public static TpmPublic FromTpm2bPublic(byte[] data)
        {
            var r = new BinaryReader(new MemoryStream(data));
            int size = ReadU16(r);
            if (size > data.Length - 2) throw new ArgumentException("TPM2B_PUBLIC is truncated.");

            var p = new TpmPublic
            {
                type = (TpmAlgId)ReadU16(r),
                nameAlg = (TpmAlgId)ReadU16(r),
                objectAttributes = ReadU32(r),
                authPolicy = ReadSized(r),
            };
            if (p.type != TpmAlgId.Rsa && p.type != TpmAlgId.Ecc) return p;

            if ((TpmAlgId)ReadU16(r) != TpmAlgId.Null) { ReadU16(r); ReadU16(r); } // symmetric
            if ((TpmAlgId)ReadU16(r) != TpmAlgId.Null) ReadU16(r);                // scheme
            if (p.type == TpmAlgId.Rsa)
            {
                p.keyBits = ReadU16(r);
                p.exponent = ReadU32(r);
                if (p.exponent == 0) p.exponent = 65537;
                p.unique = ReadSized(r);
            }
            else
            {
                p.curveID = ReadU16(r);
                if ((TpmAlgId)ReadU16(r) != TpmAlgId.Null) ReadU16(r);            // kdf
                p.unique = ReadSized(r);
                p.uniqueY = ReadSized(r);
            }
            return p;
        }

        static ushort ReadU16(BinaryReader r)
        {
            byte[] b = r.ReadBytes(2);
            if (b.Length < 2) throw new EndOfStreamException();
            return (ushort)(b[0] << 8 | b[1]);
        }

        static uint ReadU32(BinaryReader r)
        {
            return (uint)ReadU16(r) << 16 | ReadU16(r);
        }

        static byte[] ReadSized(BinaryReader r)
        {
            int n = ReadU16(r);
            byte[] b = r.ReadBytes(n);
            if (b.Length < n) throw new EndOfStreamException();
            return b;
        }
    }
}
