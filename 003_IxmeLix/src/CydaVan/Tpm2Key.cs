using System;
using System.IO;
using Tpm2Lib;

namespace CydaVan
{
    /// <summary>
    /// A TPM key's public part, read from a TPM2B_PUBLIC.
    /// </summary>
    public class Tpm2Key
    {
        public TpmPublic TpmPublic { get; }

        /// <summary>The RSA modulus or the ECC point X||Y; null when there is no key.</summary>
        public byte[] Public { get; }

        public Tpm2Key(byte[] tpm2bPublic)
        {
            try
            {
                TpmPublic = TpmPublic.FromTpm2bPublic(tpm2bPublic);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is EndOfStreamException)
            {
                TpmPublic = new TpmPublic { type = TpmAlgId.None };
                return;
            }
            if (TpmPublic.type == TpmAlgId.Rsa && TpmPublic.unique.Length > 0) Public = TpmPublic.unique;
            if (TpmPublic.type == TpmAlgId.Ecc && TpmPublic.unique.Length > 0) Public = QuasaliaUtil.Misc.ConcatArrays(TpmPublic.unique, TpmPublic.uniqueY);
        }
    }
}
