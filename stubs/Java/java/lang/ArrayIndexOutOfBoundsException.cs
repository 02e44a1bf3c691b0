// Stand-in for the Java class library: java.lang.ArrayIndexOutOfBoundsException.
namespace java.lang
{
	public partial class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException
	{
		public ArrayIndexOutOfBoundsException()
		{
		}

		public ArrayIndexOutOfBoundsException(string message) : base(message)
		{
		}
	}
}
