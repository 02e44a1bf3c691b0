// Stand-in for the Java class library: java.util.Calendar, here only the current time.
namespace java.util
{
	public partial class Calendar : java.lang.Object
	{
		private readonly long time = java.lang.System.currentTimeMillis();

		public static Calendar getInstance()
		{
			return new Calendar();
		}

		public Date getTime()
		{
			return new Date(time);
		}
	}
}
