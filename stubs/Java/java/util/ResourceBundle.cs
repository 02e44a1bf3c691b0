// Stand-in for the Java class library: java.util.ResourceBundle. The parts only name it in a
// using alias, so it has no members.
namespace java.util
{
	public abstract partial class ResourceBundle : java.lang.Object
	{
	}
}
