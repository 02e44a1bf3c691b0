// Stand-in for the Java class library: java.util.EmptyStackException.
namespace java.util
{
	public partial class EmptyStackException : java.lang.RuntimeException
	{
		public EmptyStackException()
		{
		}
	}
}
