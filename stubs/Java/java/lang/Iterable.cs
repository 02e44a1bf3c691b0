// Stand-in for the Java class library: java.lang.Iterable.
namespace java.lang
{
	public partial interface Iterable
	{
		java.util.Iterator iterator();
	}
}
