// Stand-in for the Java class library: javax.crypto.KeyGenerator, making random DESede (3DES)
// and AES keys with System.Security.Cryptography.
namespace javax.crypto
{
	public partial class KeyGenerator : java.lang.Object
	{
		private readonly string algorithm;

		private KeyGenerator(string algorithm)
		{
			this.algorithm = algorithm;
		}

		public static KeyGenerator getInstance(string algorithm)
		{
			Cipher.CreateAlgorithm(algorithm).Dispose();
			return new KeyGenerator(algorithm);
		}

		public SecretKey generateKey()
		{
			using (global::System.Security.Cryptography.SymmetricAlgorithm alg = Cipher.CreateAlgorithm(algorithm))
			{
				if (alg is global::System.Security.Cryptography.Aes)
				{
					alg.KeySize = 128;
				}
				alg.GenerateKey();
				return new spec.SecretKeySpec(alg.Key, algorithm);
			}
		}
	}
}
