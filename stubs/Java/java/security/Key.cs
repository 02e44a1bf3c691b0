// Stand-in for the Java class library: java.security.Key, a key as its algorithm and raw bytes.
namespace java.security
{
	public partial interface Key
	{
		string getAlgorithm();

		byte[] getEncoded();
	}
}
