using Tpm2Lib;
using QuasaliaUtil;

namespace CydaVan
{
    /// <summary>
    /// The boot loader's QuasaliaBtlDecryptKey variable: a TPM2B_PUBLIC.
    /// </summary>
    public class QuasaliaBtlDecryptKey
    {
        /// <summary>Readable text; null when there is no variable.</summary>
        public string Parse(byte[] data)
        {
            if (data == null) return null;
            var key = new Tpm2Key(data);
            if (key.Public == null) return "No key\r\n" + Misc.Bin2HexText(data, true);
            TpmPublic p = key.TpmPublic;
            string kind = p.type == TpmAlgId.Rsa ? string.Format("RSA {0} bits, exponent {1}", p.keyBits, p.exponent) : string.Format("ECC curve 0x{0:x4}", p.curveID);
            return string.Format("Type: {0}\r\nName algorithm: {1}\r\nAttributes: 0x{2:x8}\r\nPublic key:\r\n{3}", kind, p.nameAlg, p.objectAttributes, Misc.Bin2HexText(key.Public, false));
        }
    }
}
