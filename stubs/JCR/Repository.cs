// Stand-in for the JCR 2.0 API (javax.jcr.Repository): part 003 only holds a reference of this type.
namespace javax.jcr
{
	public interface Repository
	{
	}
}
