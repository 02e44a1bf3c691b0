// Stand-in for the Java class library: java.io.Serializable. As in IKVM, the Java interface is
// the nested Serializable.__Interface that converted classes implement.
namespace java.io
{
	public static partial class Serializable
	{
		public partial interface __Interface
		{
		}
	}
}
