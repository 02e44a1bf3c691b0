// Stand-in for the Java class library: java.lang.IllegalStateException.
namespace java.lang
{
	public partial class IllegalStateException : RuntimeException
	{
		public IllegalStateException()
		{
		}

		public IllegalStateException(string message) : base(message)
		{
		}
	}
}
