// Stand-in for the Java class library: java.lang.Thread over System.Threading.Thread.
namespace java.lang
{
	public partial class Thread : Object
	{
		private readonly global::System.Threading.Thread thread;

		private Thread(global::System.Threading.Thread thread)
		{
			this.thread = thread;
		}

		public static Thread currentThread()
		{
			// Each call gives a new object, unlike Java.
			return new Thread(global::System.Threading.Thread.CurrentThread);
		}

		public long getId()
		{
			return thread.ManagedThreadId;
		}

		public static void sleep(long millis)
		{
			try
			{
				global::System.Threading.Thread.Sleep(global::System.TimeSpan.FromMilliseconds(millis));
			}
			catch (global::System.Threading.ThreadInterruptedException)
			{
				throw new InterruptedException("sleep interrupted");
			}
		}
	}
}
