// Stand-in for the Java class library: java.util.concurrent.ExecutionException.
namespace java.util.concurrent
{
	public partial class ExecutionException : java.lang.Exception
	{
		public ExecutionException()
		{
		}

		public ExecutionException(string message) : base(message)
		{
		}

		public ExecutionException(global::System.Exception cause) : base(cause)
		{
		}
	}
}
