// Stand-in for the Java class library: the Future a pool hands back for a submitted task, itself
// the Runnable the pool runs.
using System.Threading;

namespace java.util.concurrent
{
	internal sealed partial class PoolFuture : java.lang.Object, Future, java.lang.Runnable
	{
		private readonly Callable callable;

		private readonly java.lang.Runnable runnable;

		private readonly ManualResetEventSlim done = new ManualResetEventSlim(false);

		private object result;

		private global::System.Exception failure;

		internal PoolFuture(Callable callable)
		{
			this.callable = callable;
		}

		internal PoolFuture(java.lang.Runnable runnable, object result)
		{
			this.runnable = runnable;
			this.result = result;
		}

		/// <summary>
		/// Unlike Java's FutureTask, which runs its task only once, a second call runs the task
		/// again.
		/// </summary>
		public void run()
		{
			try
			{
				if (callable != null)
				{
					result = callable.call();
				}
				else
				{
					runnable.run();
				}
			}
			catch (global::System.Exception e)
			{
				failure = e;
			}
			finally
			{
				done.Set();
			}
		}

		internal bool Wait(long millis)
		{
			return done.Wait((int)global::System.Math.Min(millis, int.MaxValue));
		}

		public bool isDone()
		{
			return done.IsSet;
		}

		public object get()
		{
			done.Wait();
			if (failure != null)
			{
				throw new ExecutionException(failure);
			}
			return result;
		}
	}
}
