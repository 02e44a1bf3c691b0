// Stand-in for the JCR 2.0 API (javax.jcr.Session): part 003 only names this type in a signature.
namespace javax.jcr
{
	public interface Session
	{
	}
}
