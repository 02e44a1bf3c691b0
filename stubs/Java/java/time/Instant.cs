// Stand-in for the Java class library: java.time.Instant, a point in time in epoch milliseconds.
namespace java.time
{
	public sealed partial class Instant : java.lang.Object
	{
		private readonly long epochMilli;

		private Instant(long epochMilli)
		{
			this.epochMilli = epochMilli;
		}

		public static Instant now()
		{
			return new Instant(global::System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		}

		public long toEpochMilli()
		{
			return epochMilli;
		}
	}
}
