// Stand-in for the Java class library: java.util.concurrent.TimeoutException.
namespace java.util.concurrent
{
	public partial class TimeoutException : java.lang.Exception
	{
		public TimeoutException()
		{
		}

		public TimeoutException(string message) : base(message)
		{
		}
	}
}
