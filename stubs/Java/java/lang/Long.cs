// Stand-in for the Java class library: java.lang.Long, a boxed Java long.
namespace java.lang
{
	public sealed partial class Long : Number
	{
		private readonly long value;

		public Long(long value)
		{
			this.value = value;
		}

		public static Long valueOf(long l)
		{
			// Always a new object, unlike Java, which caches -128 to 127.
			return new Long(l);
		}

		public override int intValue()
		{
			return (int)value;
		}

		public override long longValue()
		{
			return value;
		}

		public override bool equals(object obj)
		{
			return obj is Long l && l.value == value;
		}

		public override int hashCode()
		{
			return (int)(value ^ (long)((ulong)value >> 32));
		}

		public override string toString()
		{
			return value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
