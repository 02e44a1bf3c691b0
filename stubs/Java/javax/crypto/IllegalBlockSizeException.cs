// Stand-in for the Java class library: javax.crypto.IllegalBlockSizeException.
namespace javax.crypto
{
	public partial class IllegalBlockSizeException : java.security.GeneralSecurityException
	{
		public IllegalBlockSizeException()
		{
		}

		public IllegalBlockSizeException(string message) : base(message)
		{
		}
	}
}
