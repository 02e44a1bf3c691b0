// Stand-in for the Java class library: java.security.GeneralSecurityException.
namespace java.security
{
	public partial class GeneralSecurityException : java.lang.Exception
	{
		public GeneralSecurityException()
		{
		}

		public GeneralSecurityException(string message) : base(message)
		{
		}
	}
}
