// Stand-in for the Java class library: java.lang.UnsupportedOperationException.
namespace java.lang
{
	public partial class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException()
		{
		}

		public UnsupportedOperationException(string message) : base(message)
		{
		}
	}
}
