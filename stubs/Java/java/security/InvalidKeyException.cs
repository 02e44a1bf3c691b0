// Stand-in for the Java class library: java.security.InvalidKeyException.
namespace java.security
{
	public partial class InvalidKeyException : java.security.GeneralSecurityException
	{
		public InvalidKeyException()
		{
		}

		public InvalidKeyException(string message) : base(message)
		{
		}
	}
}
