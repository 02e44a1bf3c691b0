// Stand-in for the Java class library: java.lang.InterruptedException.
namespace java.lang
{
	public partial class InterruptedException : Exception
	{
		public InterruptedException()
		{
		}

		public InterruptedException(string message) : base(message)
		{
		}
	}
}
