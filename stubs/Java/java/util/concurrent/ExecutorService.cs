// Stand-in for the Java class library: java.util.concurrent.ExecutorService (with Executor's
// execute), the members a wrapping executor passes on.
namespace java.util.concurrent
{
	public partial interface ExecutorService
	{
		void execute(java.lang.Runnable command);

		bool awaitTermination(long timeout, TimeUnit unit);

		java.util.List invokeAll(java.util.Collection tasks);

		java.util.List invokeAll(java.util.Collection tasks, long timeout, TimeUnit unit);

		object invokeAny(java.util.Collection tasks);

		object invokeAny(java.util.Collection tasks, long timeout, TimeUnit unit);

		bool isShutdown();

		bool isTerminated();

		void shutdown();

		java.util.List shutdownNow();

		Future submit(Callable task);

		Future submit(java.lang.Runnable task);

		Future submit(java.lang.Runnable task, object result);
	}
}
