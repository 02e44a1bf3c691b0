// Stand-in for the Java class library: java.lang.IndexOutOfBoundsException.
namespace java.lang
{
	public partial class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException()
		{
		}

		public IndexOutOfBoundsException(string message) : base(message)
		{
		}
	}
}
