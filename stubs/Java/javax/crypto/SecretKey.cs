// Stand-in for the Java class library: javax.crypto.SecretKey, a symmetric key.
namespace javax.crypto
{
	public partial interface SecretKey : java.security.Key
	{
	}
}
