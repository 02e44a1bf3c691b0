// Stand-in for the Java class library: java.net.URLClassLoader. The parts only name it in a using
// alias, so it has no members.
namespace java.net
{
	public partial class URLClassLoader : java.lang.ClassLoader
	{
	}
}
