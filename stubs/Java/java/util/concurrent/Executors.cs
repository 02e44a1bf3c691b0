// Stand-in for the Java class library: java.util.concurrent.Executors.
namespace java.util.concurrent
{
	public static partial class Executors
	{
		public static ExecutorService newFixedThreadPool(int nThreads)
		{
			return new FixedThreadPool(nThreads);
		}
	}
}
