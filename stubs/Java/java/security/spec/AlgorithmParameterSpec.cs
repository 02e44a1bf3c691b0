// Stand-in for the Java class library: java.security.spec.AlgorithmParameterSpec, the type of
// the parameters that Cipher.init takes.
namespace java.security.spec
{
	public partial interface AlgorithmParameterSpec
	{
	}
}
