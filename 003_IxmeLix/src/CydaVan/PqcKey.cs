/*
 * Wraps a Windows CNG (bcrypt.dll) key pair for ML-DSA or ML-KEM, holding one provider handle and
 * one key handle that the operations share. A key comes either from GenerateKey, which opens the
 * provider, creates the pair, sets its parameter set from the strength string and finalizes it, or
 * from ImportPrivateBlob, which opens the provider and loads a private blob. Once KeyHandle is
 * set, the export, sign and verify methods use it, and each checks for a zero handle first.
 * Dispose releases the key before the provider and can be called repeatedly.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CydaVan
{
	/// <summary>
	/// Every CNG failure reaches the caller as an ExternalException carrying the status code as
	/// eight hex digits.
	/// </summary>
	public class PqcKey : IDisposable
	{
		/// <summary>
		/// Passed unchanged to BCryptOpenAlgorithmProvider as the algorithm id, and also selects
		/// the blob type names, where only "ML-DSA" and "ML-KEM" resolve.
		/// </summary>
		private readonly string _baseAlgorithmName;
		/// <summary>
		/// Null when the one-argument constructor is used, in which case GenerateKey throws; import
		/// does not need it because it reads the parameter set back from the key.
		/// </summary>
		private readonly string _specificStrengthValue;

		private const string MS_PRIMITIVE_PROVIDER = "Microsoft Primitive Provider";
		private const string BCRYPT_PARAMETER_SET_NAME = "ParameterSetName";
		/// <summary>
		/// The CNG calls return NTSTATUS codes: zero is success, and every other value is treated
		/// as failure, except the one status that VerifyHash maps to false.
		/// </summary>
		private const uint ERROR_SUCCESS = 0;

		/// <summary>
		/// Both handles start at zero, and the methods test for zero to decide whether there is
		/// anything to use or release.
		/// </summary>
		public IntPtr AlgorithmHandle { get; private set; } = IntPtr.Zero;
		public IntPtr KeyHandle { get; private set; } = IntPtr.Zero;

		[DllImport("bcrypt.dll", CharSet = CharSet.Unicode)]
		private static extern uint BCryptOpenAlgorithmProvider(out IntPtr phAlgorithm, string pszAlgId, string pszImplementation, uint dwFlags);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptCloseAlgorithmProvider(IntPtr hAlgorithm, uint dwFlags);

		/// <summary>
		/// With CharSet.Unicode the string goes out as a UTF-16 buffer, so cbInput must be its byte
		/// count including the terminating null.
		/// </summary>
		[DllImport("bcrypt.dll", CharSet = CharSet.Unicode)]
		private static extern uint BCryptSetProperty(IntPtr hObject, string pszProperty, string pbInput, uint cbInput, uint dwFlags);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptDestroyKey(IntPtr hKey);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptGenerateKeyPair(IntPtr hAlgorithm, out IntPtr phKey, uint dwLength, uint dwFlags);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptFinalizeKeyPair(IntPtr hKey, uint dwFlags);

		[DllImport("bcrypt.dll", CharSet = CharSet.Unicode)]
		private static extern uint BCryptImportKeyPair(
			IntPtr hAlgorithm,
			IntPtr hImportKey,
			[MarshalAs(UnmanagedType.LPWStr)] string pszBlobType,
			out IntPtr phKey,
			byte[] pbInput,
			uint cbInput,
			uint dwFlags);

		/// <summary>
		/// Each export calls this twice: first with a null buffer and zero length to learn the size
		/// in pcbResult, then with a buffer of that size.
		/// </summary>
		[DllImport("bcrypt.dll", CharSet = CharSet.Unicode)]
		private static extern uint BCryptExportKey(
			IntPtr hKey,
			IntPtr hExportKey,
			[MarshalAs(UnmanagedType.LPWStr)] string pszBlobType,
			[Out] byte[] pbOutput,
			uint cbOutput,
			out uint pcbResult,
			uint dwFlags);

		[DllImport("bcrypt.dll", CharSet = CharSet.Unicode)]
		private static extern uint BCryptGetProperty(IntPtr hObject, string pszProperty, [Out] byte[] pbOutput, uint cbOutput, out uint pcbResult, uint dwFlags);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptSignHash(
			IntPtr hKey,
			IntPtr pPaddingInfo,
			[In] byte[] pbInput,
			uint cbInput,
			[Out] byte[] pbOutput,
			uint cbOutput,
			out uint pcbResult,
			uint dwFlags);

		[DllImport("bcrypt.dll")]
		private static extern uint BCryptVerifySignature(
			IntPtr hKey,
			IntPtr pPaddingInfo,
			[In] byte[] pbHash,
			uint cbHash,
			[In] byte[] pbSignature,
			uint cbSignature,
			uint dwFlags);

		public PqcKey(string baseAlgorithmName)
		{
			_baseAlgorithmName = baseAlgorithmName ?? throw new ArgumentNullException(nameof(baseAlgorithmName));
			// Called only to reject unsupported names at construction, and the returned blob type
			// is discarded; the two-argument constructor does no such check, so a bad name there
			// fails later when the provider opens or a blob type resolves.
			ResolvePrivateBlobType(baseAlgorithmName);
		}

		public PqcKey(string baseAlgorithmName, string specificStrengthValue)
		{
			_baseAlgorithmName = baseAlgorithmName ?? throw new ArgumentNullException(nameof(baseAlgorithmName));
			_specificStrengthValue = specificStrengthValue ?? throw new ArgumentNullException(nameof(specificStrengthValue));
		}

		/// <summary>
		/// Any name other than the two listed throws ArgumentException; the result is used for
		/// import and for private export.
		/// </summary>
		private static string ResolvePrivateBlobType(string baseAlgorithmName)
		{
			switch (baseAlgorithmName)
			{
				case "ML-DSA":
					return "PQDSAPRIVATEBLOB";
				case "ML-KEM":
					return "MLKEMPRIVATEBLOB";
				default:
					throw new ArgumentException("Unsupported algorithm: " + baseAlgorithmName, nameof(baseAlgorithmName));
			}
		}

		/// <summary>
		/// Same mapping as ResolvePrivateBlobType, but for the public half that ExportPublicBlob
		/// uses.
		/// </summary>
		private static string ResolvePublicBlobType(string baseAlgorithmName)
		{
			switch (baseAlgorithmName)
			{
				case "ML-DSA":
					return "PQDSAPUBLICBLOB";
				case "ML-KEM":
					return "MLKEMPUBLICBLOB";
				default:
					throw new ArgumentException("Unsupported algorithm: " + baseAlgorithmName, nameof(baseAlgorithmName));
			}
		}

		/// <summary>
		/// Opens the provider and stores its handle without creating a key; ImportPrivateBlob uses
		/// it before importing.
		/// </summary>
		public void OpenProviderOnly()
		{
			uint status = BCryptOpenAlgorithmProvider(out IntPtr hAlg, _baseAlgorithmName, MS_PRIMITIVE_PROVIDER, 0);
			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to load provider context. Status: 0x{status:X8}");
			}
			AlgorithmHandle = hAlg;
		}

		public void GenerateKey()
		{
			if (_specificStrengthValue == null)
			{
				throw new InvalidOperationException(
					"GenerateKey() requires a strength value. Use PqcKey(algorithmName, strengthValue) constructor.");
			}

			uint status = BCryptOpenAlgorithmProvider(out IntPtr hAlgorithm, _baseAlgorithmName, MS_PRIMITIVE_PROVIDER, 0);
			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to load provider string '{_baseAlgorithmName}'. Status: 0x{status:X8}.");
			}
			AlgorithmHandle = hAlgorithm;

			// A length of 0 leaves the size to the parameter set applied next, and the pair is
			// only completed by BCryptFinalizeKeyPair after that property is set.
			status = BCryptGenerateKeyPair(AlgorithmHandle, out IntPtr hKey, 0, 0);
			if (status != ERROR_SUCCESS)
			{
				// On each failure after the provider opens, Dispose releases whatever handles
				// exist, so both are zero again before the exception propagates.
				Dispose();
				throw new ExternalException($"Allocation failed: 0x{status:X8}");
			}
			KeyHandle = hKey;

			// Byte count of the UTF-16 string plus its null terminator: for "44", (2 + 1) * 2 = 6
			// bytes.
			uint strengthBytesLength = (uint)((_specificStrengthValue.Length + 1) * 2);
			status = BCryptSetProperty(KeyHandle, BCRYPT_PARAMETER_SET_NAME, _specificStrengthValue, strengthBytesLength, 0);
			if (status != ERROR_SUCCESS)
			{
				Dispose();
				throw new ExternalException($"Failed to apply strength parameter '{_specificStrengthValue}'. Status: 0x{status:X8}");
			}

			status = BCryptFinalizeKeyPair(KeyHandle, 0);
			if (status != ERROR_SUCCESS)
			{
				Dispose();
				throw new ExternalException($"Finalize failed: 0x{status:X8}");
			}
		}

		public void ImportPrivateBlob(byte[] keyData, out int sigSize, out int keySize)
		{
			// Both outputs start at 0, so callers see 0 whenever the parameter set cannot be read
			// or is not one of the three numbers handled below.
			sigSize = 0;
			keySize = 0;

			if (keyData == null || keyData.Length == 0)
			{
				throw new ArgumentException("Private key blob cannot be null or empty.");
			}

			// Load the correct provider dynamically based on initialized algorithm
			OpenProviderOnly();
			// Any earlier key is destroyed so that the import replaces it and its handle is not
			// lost.
			if (KeyHandle != IntPtr.Zero)
			{
				BCryptDestroyKey(KeyHandle);
				KeyHandle = IntPtr.Zero;
			}

			uint status = BCryptImportKeyPair(
				AlgorithmHandle,
				IntPtr.Zero,
				ResolvePrivateBlobType(_baseAlgorithmName),
				out IntPtr phKey,
				keyData,
				(uint)keyData.Length,
				0);

			// On failure KeyHandle stays zero, but the provider handle opened above stays set
			// until Dispose.
			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException(
					$"Failed to import private key blob. Status Code: 0x{status:X8}. " +
					"Ensure the blob matches the initialized provider algorithm type."
				);
			}

			KeyHandle = phKey;

			// 64 bytes hold up to 31 UTF-16 characters plus the terminator; a longer name makes
			// the call fail, and both outputs then stay 0.
			byte[] paramBuffer = new byte[64]; // Buffer allocation to capture the parameter set name
			if (BCryptGetProperty(KeyHandle, BCRYPT_PARAMETER_SET_NAME, paramBuffer, (uint)paramBuffer.Length, out uint bytesWritten, 0) == ERROR_SUCCESS)
			{
				// Only bytesWritten bytes are decoded, and TrimEnd drops the trailing null that is
				// returned with the string.
				string parameters = Encoding.Unicode.GetString(paramBuffer, 0, (int)bytesWritten).TrimEnd('\0');

				// TryParse sets keySize to 0 when the name is not a plain integer; its result goes
				// unchecked because 0 falls to the default case.
				int.TryParse(parameters, out keySize);

				// Maps the numeric parameter set to a signature length in bytes: "65" gives
				// keySize 65 and sigSize 3309, while any other number keeps the parsed keySize and
				// leaves sigSize at 0.
				switch(keySize)
				{
					default:
						break;
					case 44:
						sigSize = 2420;                    
						break;
					case 65:
						sigSize = 3309;
						break;
					case 87:
						sigSize = 4627;
						break;
				}
			}
		}
		public byte[] ExportPublicBlob()
		{
			if (KeyHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("No key has been generated yet. Call GenerateKey() first.");
			}

			string blobType = ResolvePublicBlobType(_baseAlgorithmName);
			uint bufferSize = 0;

			// Query required buffer size
			uint status = BCryptExportKey(
				KeyHandle,
				IntPtr.Zero,
				blobType,
				null,
				0,
				out bufferSize,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to query blob export size. Status Code: 0x{status:X8}");
			}

			// The array length is whatever the size query reported, and the byte count from the
			// second call is discarded.
			byte[] exportedBlob = new byte[bufferSize];

			// Execute actual export payload
			status = BCryptExportKey(
				KeyHandle,
				IntPtr.Zero,
				blobType,
				exportedBlob,
				bufferSize,
				out _,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to export key handle to blob. Status Code: 0x{status:X8}");
			}

			return exportedBlob;
		}

		/// <summary>
		/// Uses the same two-call pattern as ExportPublicBlob, with the private blob type that
		/// ImportPrivateBlob also passes to BCryptImportKeyPair.
		/// </summary>
		public byte[] ExportPrivateBlob()
		{
			if (KeyHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("No key handle available. Generate a key first.");
			}

			string blobType = ResolvePrivateBlobType(_baseAlgorithmName);
			uint bufferSize = 0;

			// 1. Query required buffer size
			uint status = BCryptExportKey(
				KeyHandle,
				IntPtr.Zero,
				blobType,
				null,
				0,
				out bufferSize,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Size query failed: 0x{status:X8}");
			}

			byte[] exportedBlob = new byte[bufferSize];

			// 2. Execute actual export payload
			status = BCryptExportKey(
				KeyHandle,
				IntPtr.Zero,
				blobType,
				exportedBlob,
				bufferSize,
				out _,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to export private key handle to blob. Status Code: 0x{status:X8}");
			}

			return exportedBlob;
		}
		/// <summary>
		/// Signs the given hash using the current key.
		/// </summary>
		public byte[] SignHash(byte[] hash)
		{
			if (KeyHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("No key available. Import or generate a key first.");
			}

			// Query signature size
			uint signatureSize = 0;
			// The first call passes no output buffer and no padding info, and only reports the
			// signature length.
			uint status = BCryptSignHash(
				KeyHandle,
				IntPtr.Zero,
				hash,
				(uint)hash.Length,
				null,
				0,
				out signatureSize,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to query signature size. Status: 0x{status:X8}");
			}

			// Sized from the query, and the actual length from the second call is discarded, so
			// the array is returned at the queried size.
			byte[] signature = new byte[signatureSize];

			// Perform signing
			status = BCryptSignHash(
				KeyHandle,
				IntPtr.Zero,
				hash,
				(uint)hash.Length,
				signature,
				signatureSize,
				out _,
				0);

			if (status != ERROR_SUCCESS)
			{
				throw new ExternalException($"Failed to sign. Status: 0x{status:X8}");
			}

			return signature;
		}

		/// <summary>
		/// Verifies a signature against the given hash using the current key.
		/// </summary>
		public bool VerifyHash(byte[] hash, byte[] signature)
		{
			if (KeyHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("No key available. Import or generate a key first.");
			}

			uint status = BCryptVerifySignature(
				KeyHandle,
				IntPtr.Zero,
				hash,
				(uint)hash.Length,
				signature,
				(uint)signature.Length,
				0);

			// BCryptVerifySignature returns 0 (STATUS_SUCCESS) if valid,
			// and STATUS_INVALID_SIGNATURE if the signature does not match.
			if (status == ERROR_SUCCESS)
				return true;

			if (status == 0xC000A000) // STATUS_INVALID_SIGNATURE
				return false;

			// Any status other than success or the invalid-signature code becomes an exception,
			// not false.
			throw new ExternalException($"Verification failed with unexpected status. Status: 0x{status:X8}");
		}

		/// <summary>
		/// The key is destroyed before the provider it came from is closed, and zeroing each handle
		/// makes a later call, such as one after GenerateKey has already disposed, do nothing.
		/// </summary>
		public void Dispose()
		{
			if (KeyHandle != IntPtr.Zero)
			{
				BCryptDestroyKey(KeyHandle);
				KeyHandle = IntPtr.Zero;
			}

			if (AlgorithmHandle != IntPtr.Zero)
			{
				BCryptCloseAlgorithmProvider(AlgorithmHandle, 0);
				AlgorithmHandle = IntPtr.Zero;
			}
		}
	}
}
