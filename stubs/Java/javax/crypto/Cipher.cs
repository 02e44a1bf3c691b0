// Stand-in for the Java class library: javax.crypto.Cipher for DESede (3DES) and AES in CBC or ECB
// mode with PKCS5 padding, handing the work to System.Security.Cryptography.
using System.Security.Cryptography;

namespace javax.crypto
{
	public partial class Cipher : java.lang.Object
	{
		public const int ENCRYPT_MODE = 1;
		public const int DECRYPT_MODE = 2;

		private readonly string algorithm;
		private readonly CipherMode cipherMode;
		private SymmetricAlgorithm alg;
		private int opmode;

		private Cipher(string algorithm, CipherMode cipherMode)
		{
			this.algorithm = algorithm;
			this.cipherMode = cipherMode;
		}

		internal static SymmetricAlgorithm CreateAlgorithm(string algorithm)
		{
			switch (algorithm.ToUpperInvariant())
			{
				case "DESEDE":
					return TripleDES.Create();
				case "AES":
					return Aes.Create();
				default:
					throw new java.security.NoSuchAlgorithmException(algorithm + " not available");
			}
		}

		// A transformation is "algorithm" or "algorithm/mode/padding"; Java's default is ECB with PKCS5 padding.
		public static Cipher getInstance(string transformation)
		{
			string[] parts = transformation.Split('/');
			CipherMode mode = CipherMode.ECB;
			if (parts.Length == 3 && parts[1].ToUpperInvariant() == "CBC")
			{
				mode = CipherMode.CBC;
			}
			bool known = parts.Length == 1 || (parts.Length == 3 && (mode == CipherMode.CBC || parts[1].ToUpperInvariant() == "ECB") && parts[2].ToUpperInvariant() == "PKCS5PADDING");
			if (!known)
			{
				throw new java.security.NoSuchAlgorithmException("Cannot find any provider supporting " + transformation);
			}
			CreateAlgorithm(parts[0]).Dispose();
			return new Cipher(parts[0], mode);
		}

		public void init(int opmode, java.security.Key key)
		{
			if (cipherMode == CipherMode.CBC && opmode == DECRYPT_MODE)
			{
				throw new java.security.InvalidKeyException("Parameters missing");
			}
			Init(opmode, key, null);
		}

		public void init(int opmode, java.security.Key key, java.security.spec.AlgorithmParameterSpec @params)
		{
			// A spec that is not an IvParameterSpec fails the cast here, and an IV given for ECB
			// is ignored; Java throws InvalidAlgorithmParameterException in both cases.
			Init(opmode, key, ((spec.IvParameterSpec)@params).getIV());
		}

		private void Init(int opmode, java.security.Key key, byte[] iv)
		{
			SymmetricAlgorithm a = CreateAlgorithm(algorithm);
			a.Mode = cipherMode;
			a.Padding = PaddingMode.PKCS7;
			try
			{
				a.Key = key.getEncoded();
			}
			catch (CryptographicException e)
			{
				throw new java.security.InvalidKeyException(e.Message);
			}
			if (cipherMode == CipherMode.CBC)
			{
				if (iv == null)
				{
					a.GenerateIV();
				}
				else
				{
					a.IV = iv;
				}
			}
			alg?.Dispose();
			alg = a;
			this.opmode = opmode;
		}

		public byte[] getIV()
		{
			return cipherMode == CipherMode.CBC ? (byte[])alg.IV.Clone() : null;
		}

		public int getBlockSize()
		{
			using (SymmetricAlgorithm a = CreateAlgorithm(algorithm))
			{
				return a.BlockSize / 8;
			}
		}

		public byte[] doFinal(byte[] input)
		{
			return doFinal(input, 0, input.Length);
		}

		/// <summary>
		/// Before init, alg is null and this throws NullReferenceException instead of Java's
		/// IllegalStateException; any opmode other than DECRYPT_MODE encrypts, as init checks no
		/// mode.
		/// </summary>
		public byte[] doFinal(byte[] input, int inputOffset, int inputLen)
		{
			if (opmode == DECRYPT_MODE)
			{
				if (inputLen % getBlockSize() != 0)
				{
					throw new IllegalBlockSizeException("Input length must be multiple of " + getBlockSize() + " when decrypting with padded cipher");
				}
				try
				{
					using (ICryptoTransform t = alg.CreateDecryptor())
					{
						return t.TransformFinalBlock(input, inputOffset, inputLen);
					}
				}
				catch (CryptographicException e)
				{
					throw new BadPaddingException(e.Message);
				}
			}
			using (ICryptoTransform t = alg.CreateEncryptor())
			{
				return t.TransformFinalBlock(input, inputOffset, inputLen);
			}
		}
	}
}
