// Stand-in for the Java class library: java.lang.ClassLoader, the base of the class loaders.
namespace java.lang
{
	public abstract partial class ClassLoader : Object
	{
	}
}
