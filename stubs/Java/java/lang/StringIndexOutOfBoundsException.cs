// Stand-in for the Java class library: java.lang.StringIndexOutOfBoundsException.
namespace java.lang
{
	public partial class StringIndexOutOfBoundsException : IndexOutOfBoundsException
	{
		public StringIndexOutOfBoundsException()
		{
		}

		public StringIndexOutOfBoundsException(string message) : base(message)
		{
		}
	}
}
