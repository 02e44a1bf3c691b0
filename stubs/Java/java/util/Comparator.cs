// Stand-in for the Java class library: java.util.Comparator (part 006's stored-fields comparator).
namespace java.util
{
	public partial interface Comparator
	{
		int compare(object o1, object o2);
	}
}
