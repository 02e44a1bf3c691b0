// Stand-in for the Java class library: java.lang.Iterable; it is also a .NET IEnumerable, so
// foreach runs over every Java collection.
namespace java.lang
{
	public partial interface Iterable : global::System.Collections.IEnumerable
	{
		java.util.Iterator iterator();
	}
}
