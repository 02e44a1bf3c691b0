// Stand-in for the Java class library: java.lang.ClassCastException.
namespace java.lang
{
	public partial class ClassCastException : RuntimeException
	{
		public ClassCastException()
		{
		}

		public ClassCastException(string message) : base(message)
		{
		}
	}
}
