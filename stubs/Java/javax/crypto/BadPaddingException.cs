// Stand-in for the Java class library: javax.crypto.BadPaddingException.
namespace javax.crypto
{
	public partial class BadPaddingException : java.security.GeneralSecurityException
	{
		public BadPaddingException()
		{
		}

		public BadPaddingException(string message) : base(message)
		{
		}
	}
}
