// Stand-in for the Java class library: java.util.concurrent.TimeUnit, the units the callers name.
namespace java.util.concurrent
{
	public sealed partial class TimeUnit : java.lang.Object
	{
		public static readonly TimeUnit MILLISECONDS = new TimeUnit(1L);

		public static readonly TimeUnit SECONDS = new TimeUnit(1000L);

		private readonly long millis;

		private TimeUnit(long millis)
		{
			this.millis = millis;
		}

		public long toMillis(long duration)
		{
			return duration * millis;
		}
	}
}
