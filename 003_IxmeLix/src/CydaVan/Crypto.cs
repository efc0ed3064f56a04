using System;
using System.Security.Cryptography;
using System.Text;
using Tpm2Lib;

namespace CydaVan
{
    /// <summary>
    /// The boot loader's ciphers. AES data is [IV 16][AES-256-CBC ciphertext, PKCS7 padding];
    /// asymmetric encryption is RSA-OAEP (SHA-1) to the Tpm2Key's public key.
    /// </summary>
    public static class Crypto
    {
        /// <summary>Null on failure or null data.</summary>
        public static byte[] AesDecrypt(byte[] data, byte[] key)
        {
            if (data == null || key == null || data.Length < 32) return null;
            try
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    byte[] iv = new byte[16];
                    Array.Copy(data, iv, 16);
                    aes.IV = iv;
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    }
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>Null on failure (no RSA key, data too long for the key).</summary>
        public static byte[] AsymEncrypt(byte[] data, Tpm2Key key)
        {
            if (data == null || key?.Public == null || key.TpmPublic.type != TpmAlgId.Rsa) return null;
            try
            {
                using (var rsa = new RSACryptoServiceProvider())
                {
                    byte[] exponent = BitConverter.GetBytes(key.TpmPublic.exponent);
                    Array.Reverse(exponent);
                    rsa.ImportParameters(new RSAParameters { Modulus = key.Public, Exponent = TrimLeadingZeros(exponent) });
                    return rsa.Encrypt(data, true);
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>PBKDF2 with HMAC-SHA-256 over the UTF-8 passcode: 32 bytes.</summary>
        public static byte[] Pbkdf2Sha256PasscodeHash(string passcode, byte[] salt, int iterations)
        {
            return Pbkdf2Sha256(Encoding.UTF8.GetBytes(passcode ?? ""), salt, iterations);
        }

        internal static byte[] Pbkdf2Sha256(byte[] passcode, byte[] salt, int iterations)
        {
            using (var kdf = new Rfc2898DeriveBytes(passcode, salt, iterations, HashAlgorithmName.SHA256))
            {
                return kdf.GetBytes(32);
            }
        }

        static byte[] TrimLeadingZeros(byte[] b)
        {
            int i = 0;
            while (i < b.Length - 1 && b[i] == 0) i++;
            byte[] r = new byte[b.Length - i];
            Array.Copy(b, i, r, 0, r.Length);
            return r;
        }
    }
}
