// Stand-in for the Java class library: java.io.IOException.
namespace java.io
{
	public partial class IOException : java.lang.Exception
	{
		public IOException()
		{
		}

		public IOException(string message) : base(message)
		{
		}

		public IOException(string message, global::System.Exception cause) : base(message, cause)
		{
		}
	}
}
