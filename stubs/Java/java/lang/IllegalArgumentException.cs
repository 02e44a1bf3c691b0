// Stand-in for the Java class library: java.lang.IllegalArgumentException.
namespace java.lang
{
	public partial class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException()
		{
		}

		public IllegalArgumentException(string message) : base(message)
		{
		}
	}
}
