/*
 * Models two kinds of credential: a token record and a key that wraps RSA, elliptic-curve (CNG) or
 * post-quantum material. A QuasaliaKey is built from a raw blob whose type is either given or
 * guessed from its length. The import routines fill the shared private fields (_keyType, _keySize,
 * _signatureSize and the key objects). Every other member switches on _keyType, so signing,
 * verification, public-key export and the CRC32 key ID all follow whichever import ran. Dispose
 * releases the CNG and PQC key handles.
 */
using System;
using System.Security.Cryptography;
using Newtonsoft.Json;
using NeoSmart.Utils;

namespace CydaVan
{
    /// <summary>
    /// A token carries either a secret, identified by tokenId, or a key, identified by tokenIdV3,
    /// and ToString reports whichever applies.
    /// </summary>
    public class QuasaliaToken
    {
        public string? displayName;
        public string? description;
        public string[]? roleUids;
        public string? userUid;
        public string? createdUtc;
        public bool enabled;
        public string? secret;
        public string? key;
        public string? tokenId;
        public string? tokenIdV3;
        public string? accountUid;
        public string? baseUrl;
        public string? dataCenter;
        public int version;
        public string? pubKey;

        /// <summary>
        /// secret is checked first, so a token holding both secret and key reports tokenId; with
        /// neither set it returns null.
        /// </summary>
        public override string? ToString()
        {
            if (secret != null)
                return tokenId;
            if (key != null)
                return tokenIdV3;
            return null;
        }
    }

    /// <summary>
    /// Holds up to three native key handles, so instances need Dispose; which handles exist depends
    /// on the import path that ran in the constructor.
    /// </summary>
    public class QuasaliaKey : IDisposable
    {
        public int Index;
        public string? Name;
        public string? Description;
        public string? Type;

        byte[]? _keyData;
        int _keySize;
        int _signatureSize;
        string? _keyType;
        RSAParameters _rsaParams;
        /// <summary>
        /// ecDsaKey serves signing, verification, the key ID and public export, while ecDhKey is
        /// used only by DeriveKey and as the second half of PublicKey.
        /// </summary>
        CngKey? ecDsaKey;
        CngKey? ecDhKey;
        PqcKey? pqcKey;          // ML (FIPS 203 / 204)

        public byte[]? KeyData { get { return _keyData; } }
        public int KeySize { get { return _keySize; } }
        public int SignatureSize { get { return _signatureSize; } }
        public string? KeyType { get { return _keyType; } }
        public RSAParameters RsaParams { get { return _rsaParams; } }

        /// <summary>
        /// RSA yields a public-only CSP blob; ECC yields the full generic blob with its 8-byte
        /// header for the ECDSA key only; ML or an unset type yields null.
        /// </summary>
        public byte[]? FullPublicKey
        {
            get
            {
                byte[]? blob;
                if (_keyType == "RSA")
                {
                    using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                    {
                        rsa.ImportParameters(_rsaParams);
                        blob = rsa.ExportCspBlob(false);
                    }
                }
                else if (_keyType == "ECC")
                {
                    return ecDsaKey.Export(CngKeyBlobFormat.GenericPublicBlob);
                }
                else
                {
                    return null;
                }
                return blob;
            }
        }

        public byte[]? PublicKey
        {
            get
            {
                if (_keyType == "RSA")
                {
                    return _rsaParams.Modulus;
                }
                else if (_keyType == "ECC")
                {
                    // The generic public blob starts with an 8-byte header, which is stripped to
                    // leave the raw X and Y coordinates; for P-256 a 72-byte blob becomes 64
                    // bytes.
                    byte[] blob = ecDsaKey.Export(CngKeyBlobFormat.GenericPublicBlob);
                    byte[] xy = new byte[blob.Length - 8];
                    Array.Copy(blob, 8, xy, 0, xy.Length);
                    // With an ECDH key present the result is ECDSA coordinates followed by ECDH
                    // coordinates, for example 64 + 64 = 128 bytes on P-256.
                    if (ecDhKey == null)
                        return xy;
                    byte[] blobDh = ecDhKey.Export(CngKeyBlobFormat.GenericPublicBlob);
                    byte[] xyDh = new byte[blobDh.Length - 8];
                    Array.Copy(blobDh, 8, xyDh, 0, xyDh.Length);
                    return QuasaliaUtil.Misc.ConcatArrays(xy, xyDh);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Derive the shared ECDH secret (32 bytes, SHA-256 hash KDF) from the peer's public key.
        /// </summary>
        public byte[] DeriveKey(CngKey peerPubKey)
        {
            // Needs ecDhKey, which only exists when an ECDH key was part of the imported blob.
            using (var ecDh = new ECDiffieHellmanCng(ecDhKey))
            {
                ecDh.KeyDerivationFunction = ECDiffieHellmanKeyDerivationFunction.Hash;
                ecDh.HashAlgorithm = CngAlgorithm.Sha256;
                return ecDh.DeriveKeyMaterial(peerPubKey);
            }
        }

        public byte[]? SignHash(byte[] hash)
        {
            byte[]? s = null;
            switch (_keyType)
            {
                case "RSA":
                    using (RSACng rsa = new RSACng())
                    {
                        rsa.ImportParameters(this.RsaParams);
                        // A new RSACng is loaded from the stored parameters on each call; the hash
                        // is treated as a SHA-256 digest and signed with PSS padding.
                        s = rsa.SignHash(hash, HashAlgorithmName.SHA256, RSASignaturePadding.Pss);
                        Array.Reverse(s);   // signature is in "big endian" format, ISVU/OpenSSL expects it in "little endian" format.
                    }
                    break;
                case "ECC":
                    using (ECDsaCng ecDsa = new ECDsaCng(this.ecDsaKey))
                    {
                        s = ecDsa.SignHash(hash);
                    }
                    break;
                case "ML":
                    s = pqcKey.SignHash(hash);
                    break;
            }
            // Stays null when _keyType is unset or unrecognised.
            return s;
        }

        public bool VerifyHash(byte[] hash, byte[] signature)
        {
            bool ret = false;
            switch (_keyType)
            {
                case "RSA":
                    using (RSACng rsa = new RSACng())
                    {
                        // The reversal happens in place on the caller's array, undoing the byte
                        // order SignHash produces before RSACng checks it.
                        Array.Reverse(signature);
                        rsa.ImportParameters(this.RsaParams);
                        ret = rsa.VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pss);
                    }
                    break;
                case "ECC":
                    using (ECDsaCng ecDsa = new ECDsaCng(this.ecDsaKey))
                    {
                        ret = ecDsa.VerifyHash(hash, signature);
                    }
                    break;
                case "ML":
                    ret = pqcKey.VerifyHash(hash, signature);
                    break;
            }
            // Stays false when _keyType is unset or unrecognised.
            return ret;
        }

        public QuasaliaKey()
        {
        }

        /// <summary>
        /// Keys of 590 bytes or fewer go to the ECC path; _keyType is not assigned here but by
        /// whichever import succeeds.
        /// </summary>
        public QuasaliaKey(byte[] keyData)
        {
            _keyData = keyData;
            if (keyData.Length > 590)                       // for an RSA key, keyData is over 590 bytes
            {
                importRsa(keyData);
                return;
            }
            importEcc(keyData);
        }

        /// <summary>
        /// With a type other than RSA, ECC or ML nothing is imported, so signing returns null,
        /// verification false and Id UInt32.MaxValue.
        /// </summary>
        public QuasaliaKey(byte[] keyData, string keyType)
        {
            _keyData = keyData;
            _keyType = keyType;
            switch (keyType)
            {
                case "RSA":
                    importRsa(keyData);
                    break;
                case "ECC":
                    importEcc(keyData);
                    break;
                case "ML":                       // ML-DSA or ML-KEM (disambiguated by 4-byte magic)
                    importMl(keyData);
                    break;
            }
        }

        public uint Id
        {
            get
            {
                // UInt32.MaxValue is what callers get when no key type matched.
                uint keyId = UInt32.MaxValue;
                switch (_keyType)
                {
                    case "RSA":
                        // CRC32 is taken over the modulus after QuasaliaUtil.Misc.Reverse, so the
                        // ID depends on that byte order.
                        keyId = CRC32.ComputeHash(QuasaliaUtil.Misc.Reverse(this.RsaParams.Modulus));
                        break;
                    case "ECC":
                        // Key ID is CRC32 checksum of the Public Key
                        byte[]? blob = ecDsaKey.Export(CngKeyBlobFormat.GenericPublicBlob);
                        // Only the ECDSA key feeds the ID, so pairing it with an ECDH key leaves
                        // the ID unchanged.
                        byte[] xy = new byte[blob.Length - 8];
                        Array.Copy(blob, 8, xy, 0, xy.Length);
                        keyId = CRC32.ComputeHash(xy);
                        break;
                    case "ML":
                        byte[]? mlBlob = pqcKey.ExportPublicBlob();
                        // The PQC public blob is stripped of its first 8 bytes in the same way as
                        // the ECC blob before hashing.
                        byte[] mlXy = new byte[mlBlob.Length - 8];      // strip 8-byte header
                        Array.Copy(mlBlob, 8, mlXy, 0, mlXy.Length);
                        keyId = CRC32.ComputeHash(mlXy);
                        break;
                }
                return keyId;
            }
        }

        void importRsa(byte[] keyData)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                try
                {
                    rsa.ImportCspBlob(keyData);
                    // Exporting with private parameters requires the blob to contain a private
                    // key; a public-only blob fails here and surfaces as the wrong-format
                    // exception.
                    _rsaParams = rsa.ExportParameters(true);
                    _keyType = "RSA";
                    _keySize = rsa.KeySize;
                    // RSA signatures are as long as the modulus, so a 2048-bit key gives 2048.
                    _signatureSize = _keySize;
                }
                catch
                {
                    throw new ApplicationException("RsaKey in a wrong format.");
                }
            }
        }

        /// <summary>
        /// EccKey is a single PKCS8 key, or a pair of PKCS8 keys of equal size.
        /// </summary>
        void importEcc(byte[] keyData)
        {
            if ((keyData.Length & 1) == 1)                  // keyData is odd size, treat as a single key
            {
                importEccKey(keyData);
                return;
            }
   
            // An even-length blob is tested as two equal halves; a 300-byte blob splits into two
            // 150-byte halves.
            int keySize = keyData.Length / 2;
            byte[] dataA = new byte[keySize];
            byte[] dataB = new byte[keySize];
            Array.Copy(keyData, dataA, keySize);
            Array.Copy(keyData, keySize, dataB, 0, keySize);
            int i;
            // The halves count as a pair only when their first four bytes match; otherwise the
            // whole blob is imported as one key.
            for (i = 0; i < 4; i++)     
            {
                if (dataA[i] != dataB[i]) break;
            }
            if (i == 4)
            {
                importEccKey(dataA);
                importEccKey(dataB);
            }
            else
            {
                importEccKey(keyData);
            }
        }

        void importEccKey(byte[] keyData)
        {
            // PKCS8 format
            try
            {
                CngKey cngKey = CngKey.Import(keyData, CngKeyBlobFormat.Pkcs8PrivateBlob);      // may throw CryptographicException
                // Each key is placed by its CNG algorithm group, so a pair may arrive in either
                // order.
                if (cngKey.AlgorithmGroup.ToString() == "ECDSA")
                {
                    ecDsaKey = cngKey;
                }
                else if (cngKey.AlgorithmGroup.ToString() == "ECDH")
                {
                    ecDhKey = cngKey;
                }
                else
                {
                    throw new ApplicationException("EccKey is a wrong type.");
                }
                // When two keys are imported, the sizes come from the second one.
                _keySize = cngKey.KeySize;
                // For example, a 256-bit curve gives 512.
                _signatureSize = _keySize * 2;      // ECC signature is twice the key size
                _keyType = "ECC";
            }
            catch
            {
                // This catch also traps the wrong-type exception thrown inside the try, so callers
                // only ever see the wrong-format message.
                throw new ApplicationException("EccKey in a wrong format.");
            }
        }

        private void importMl(byte[] keyData)
        {
            if (keyData == null || keyData.Length < 4)
                throw new ArgumentException("Blob too short to identify.");

            // BitConverter reads the first four bytes in the machine's byte order to choose the
            // algorithm.
            uint magic = BitConverter.ToUInt32(keyData, 0);
            string? algId;
            switch (magic)
            {
                case 0x4B535344: algId = "ML-DSA"; break;     // ML-DSA private blob
                case 0x4D4C4B45: algId = "ML-KEM"; break;     // ML-KEM private blob
                default:
                    throw new ArgumentException(string.Format("Unrecognized PQC blob magic: 0x{0:X8}", magic));
            }

            pqcKey = new PqcKey(algId);
            int sigSize, keySize;
            // Signature and key sizes are reported by PqcKey rather than derived here.
            pqcKey.ImportPrivateBlob(keyData, out sigSize, out keySize);
            _keyType = "ML";
            _signatureSize = sigSize;
            _keySize = keySize;
        }

        public override string ToString()
        {
            // KeyType and KeySize are joined with no space, giving output such as "3 1a2b3c4d
            // RSA2048 name desc".
            return Index.ToString() + " " + Id.ToString("x8") + " " + KeyType 
                + KeySize.ToString() + " " + Name + " " + Description;
        }

        public void Dispose()
        {
            ecDsaKey?.Dispose();            // Cng Keys are SafeHandles which are Dispose()able. 
            ecDhKey?.Dispose();
            pqcKey?.Dispose();
        }
    }
}
