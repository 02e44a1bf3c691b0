// Stand-in for the Java class library: java.util.Hashtable. The parts only name it in a using
// alias, so it has no members.
namespace java.util
{
	public partial class Hashtable : java.lang.Object
	{
	}
}
