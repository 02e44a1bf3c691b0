// Stand-in for the Java class library: javax.crypto.spec.SecretKeySpec, a secret key given as bytes.
namespace javax.crypto.spec
{
	public partial class SecretKeySpec : java.lang.Object, SecretKey
	{
		private readonly byte[] key;
		private readonly string algorithm;

		public SecretKeySpec(byte[] key, string algorithm)
		{
			this.key = (byte[])key.Clone();
			this.algorithm = algorithm;
		}

		public virtual string getAlgorithm()
		{
			return algorithm;
		}

		public virtual byte[] getEncoded()
		{
			return (byte[])key.Clone();
		}
	}
}
