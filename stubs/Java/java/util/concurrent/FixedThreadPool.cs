// Stand-in for the Java class library: the pool behind Executors.newFixedThreadPool, a fixed set
// of worker threads over a blocking queue. As in Java, a task that throws does not stop the pool:
// the failure is printed to standard error.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace java.util.concurrent
{
	internal sealed partial class FixedThreadPool : java.lang.Object, ExecutorService
	{
		private readonly BlockingCollection<java.lang.Runnable> queue = new BlockingCollection<java.lang.Runnable>();

		private readonly List<global::System.Threading.Thread> workers = new List<global::System.Threading.Thread>();

		private volatile bool shut;

		internal FixedThreadPool(int nThreads)
		{
			if (nThreads <= 0)
			{
				throw new java.lang.IllegalArgumentException();
			}
			for (int i = 0; i < nThreads; i++)
			{
				// Background threads started at once; Java's default workers start as tasks arrive
				// and, being non-daemon, keep the process alive.
				global::System.Threading.Thread worker = new global::System.Threading.Thread(Work) { IsBackground = true, Name = "pool-thread-" + (i + 1) };
				workers.Add(worker);
				worker.Start();
			}
		}

		private void Work()
		{
			foreach (java.lang.Runnable task in queue.GetConsumingEnumerable())
			{
				try
				{
					task.run();
				}
				catch (global::System.Exception e)
				{
					global::System.Console.Error.WriteLine("Exception in thread \"" + global::System.Threading.Thread.CurrentThread.Name + "\" " + e);
				}
			}
		}

		public void execute(java.lang.Runnable command)
		{
			if (command == null)
			{
				throw new java.lang.NullPointerException();
			}
			lock (queue)
			{
				if (shut)
				{
					throw new RejectedExecutionException("Task rejected: the executor has been shut down");
				}
				queue.Add(command);
			}
		}

		public void shutdown()
		{
			lock (queue)
			{
				if (!shut)
				{
					shut = true;
					queue.CompleteAdding();
				}
			}
		}

		public java.util.List shutdownNow()
		{
			// Unlike Java, running tasks are not interrupted; only queued ones are taken out and
			// returned.
			shutdown();
			java.util.ArrayList pending = new java.util.ArrayList();
			while (queue.TryTake(out java.lang.Runnable task))
			{
				pending.add(task);
			}
			return pending;
		}

		public bool isShutdown()
		{
			return shut;
		}

		public bool isTerminated()
		{
			return shut && workers.TrueForAll(w => !w.IsAlive);
		}

		public bool awaitTermination(long timeout, TimeUnit unit)
		{
			long deadline = global::System.Environment.TickCount + unit.toMillis(timeout);
			foreach (global::System.Threading.Thread worker in workers)
			{
				long left = global::System.Math.Max(0L, deadline - global::System.Environment.TickCount);
				if (!worker.Join((int)global::System.Math.Min(left, int.MaxValue)))
				{
					return false;
				}
			}
			return shut;
		}

		public Future submit(Callable task)
		{
			PoolFuture future = new PoolFuture(task);
			execute(future);
			return future;
		}

		public Future submit(java.lang.Runnable task)
		{
			return submit(task, null);
		}

		public Future submit(java.lang.Runnable task, object result)
		{
			PoolFuture future = new PoolFuture(task, result);
			execute(future);
			return future;
		}

		public java.util.List invokeAll(java.util.Collection tasks)
		{
			return invokeAll(tasks, long.MaxValue / 2, TimeUnit.MILLISECONDS);
		}

		public java.util.List invokeAll(java.util.Collection tasks, long timeout, TimeUnit unit)
		{
			java.util.ArrayList futures = new java.util.ArrayList();
			for (java.util.Iterator it = tasks.iterator(); it.hasNext();)
			{
				futures.add(submit((Callable)it.next()));
			}
			long deadline = global::System.Environment.TickCount + global::System.Math.Min(unit.toMillis(timeout), int.MaxValue);
			// Unfinished tasks are not cancelled at the deadline, unlike Java's.
			for (int i = 0; i < futures.size(); i++)
			{
				((PoolFuture)futures.get(i)).Wait(global::System.Math.Max(0L, deadline - global::System.Environment.TickCount));
			}
			return futures;
		}

		public object invokeAny(java.util.Collection tasks)
		{
			return invokeAny(tasks, long.MaxValue / 2, TimeUnit.MILLISECONDS);
		}

		public object invokeAny(java.util.Collection tasks, long timeout, TimeUnit unit)
		{
			// Waits for all tasks, then takes the first success in order; Java cancels the rest
			// once one succeeds and rejects an empty collection.
			java.util.List futures = invokeAll(tasks, timeout, unit);
			ExecutionException last = null;
			for (int i = 0; i < futures.size(); i++)
			{
				PoolFuture future = (PoolFuture)futures.get(i);
				if (!future.isDone())
				{
					continue;
				}
				try
				{
					return future.get();
				}
				catch (ExecutionException e)
				{
					last = e;
				}
			}
			if (last != null)
			{
				throw last;
			}
			throw new TimeoutException();
		}
	}
}
