// Stand-in for the Java class library: java.lang.NullPointerException.
namespace java.lang
{
	public partial class NullPointerException : RuntimeException
	{
		public NullPointerException()
		{
		}

		public NullPointerException(string message) : base(message)
		{
		}
	}
}
