// Stand-in for the Java class library: java.util.concurrent.atomic.AtomicBoolean over a volatile field.
using System.Threading;

namespace java.util.concurrent.atomic
{
	public partial class AtomicBoolean : java.lang.Object
	{
		private int value;

		public AtomicBoolean(bool initialValue)
		{
			value = initialValue ? 1 : 0;
		}

		public bool get()
		{
			return Volatile.Read(ref value) != 0;
		}

		public void set(bool newValue)
		{
			Volatile.Write(ref value, newValue ? 1 : 0);
		}

		public override string toString()
		{
			return get() ? "true" : "false";
		}
	}
}
