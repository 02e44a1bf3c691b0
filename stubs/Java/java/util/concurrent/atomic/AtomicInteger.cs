// Stand-in for the Java class library: java.util.concurrent.atomic.AtomicInteger over Interlocked.
using System.Threading;

namespace java.util.concurrent.atomic
{
	public partial class AtomicInteger : java.lang.Object
	{
		private int value;

		public AtomicInteger(int initialValue)
		{
			value = initialValue;
		}

		public int get()
		{
			return Volatile.Read(ref value);
		}

		public int incrementAndGet()
		{
			return Interlocked.Increment(ref value);
		}

		public int getAndDecrement()
		{
			return Interlocked.Decrement(ref value) + 1;
		}

		public override string toString()
		{
			return get().ToString();
		}
	}
}
