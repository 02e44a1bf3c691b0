// Stand-in for the Java class library: java.lang.Error.
namespace java.lang
{
	public partial class Error : Throwable
	{
		public Error()
		{
		}

		public Error(string message) : base(message)
		{
		}

		public Error(string message, global::System.Exception cause) : base(message, cause)
		{
		}

		public Error(global::System.Exception cause) : base(cause)
		{
		}
	}
}
