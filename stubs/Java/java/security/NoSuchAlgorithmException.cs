// Stand-in for the Java class library: java.security.NoSuchAlgorithmException.
namespace java.security
{
	public partial class NoSuchAlgorithmException : java.security.GeneralSecurityException
	{
		public NoSuchAlgorithmException()
		{
		}

		public NoSuchAlgorithmException(string message) : base(message)
		{
		}
	}
}
