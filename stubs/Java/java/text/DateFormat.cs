// Stand-in for the Java class library: java.text.DateFormat, the members callers use through it.
namespace java.text
{
	public abstract partial class DateFormat : java.lang.Object
	{
		public abstract string format(java.util.Date date);

		public abstract java.util.Date parse(string source);
	}
}
