// Stand-in for the Java class library: java.util.Date, an instant in milliseconds since 1970 UTC.
namespace java.util
{
	public partial class Date : java.lang.Object
	{
		private readonly long time;

		public Date() : this(java.lang.System.currentTimeMillis())
		{
		}

		public Date(long date)
		{
			time = date;
		}

		public virtual long getTime()
		{
			return time;
		}

		// For example "5 Mar 2019 18:15:00 GMT".
		public virtual string toGMTString()
		{
			return global::System.DateTimeOffset.FromUnixTimeMilliseconds(time).UtcDateTime.ToString("d MMM yyyy HH:mm:ss 'GMT'", global::System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
