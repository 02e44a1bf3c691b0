// Stand-in for the Java class library: java.util.AbstractSet.
namespace java.util
{
	public abstract partial class AbstractSet : AbstractCollection, Set
	{
	}
}
