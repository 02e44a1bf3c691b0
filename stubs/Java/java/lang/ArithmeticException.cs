// Stand-in for the Java class library: java.lang.ArithmeticException.
namespace java.lang
{
	public partial class ArithmeticException : RuntimeException
	{
		public ArithmeticException()
		{
		}

		public ArithmeticException(string message) : base(message)
		{
		}
	}
}
