// Stand-in for the Java class library: javax.crypto.spec.IvParameterSpec, an initialization vector.
namespace javax.crypto.spec
{
	public partial class IvParameterSpec : java.lang.Object, java.security.spec.AlgorithmParameterSpec
	{
		private readonly byte[] iv;

		public IvParameterSpec(byte[] iv, int offset, int len)
		{
			this.iv = new byte[len];
			global::System.Array.Copy(iv, offset, this.iv, 0, len);
		}

		public virtual byte[] getIV()
		{
			return (byte[])iv.Clone();
		}
	}
}
