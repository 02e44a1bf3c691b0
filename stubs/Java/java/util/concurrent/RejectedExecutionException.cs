// Stand-in for the Java class library: java.util.concurrent.RejectedExecutionException.
namespace java.util.concurrent
{
	public partial class RejectedExecutionException : java.lang.RuntimeException
	{
		public RejectedExecutionException()
		{
		}

		public RejectedExecutionException(string message) : base(message)
		{
		}
	}
}
