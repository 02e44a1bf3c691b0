// Stand-in for the Java class library: java.lang.NumberFormatException.
namespace java.lang
{
	public partial class NumberFormatException : IllegalArgumentException
	{
		public NumberFormatException()
		{
		}

		public NumberFormatException(string message) : base(message)
		{
		}
	}
}
