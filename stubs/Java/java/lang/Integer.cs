// Stand-in for the Java class library: java.lang.Integer, a boxed Java int.
using System.Globalization;

namespace java.lang
{
	public sealed partial class Integer : Number
	{
		private readonly int value;

		public Integer(int value)
		{
			this.value = value;
		}

		public static Integer valueOf(int i)
		{
			// Always a new object, unlike Java, which hands out cached objects for -128 to 127, so
			// reference comparisons differ.
			return new Integer(i);
		}

		public static Integer valueOf(string s)
		{
			return new Integer(parseInt(s));
		}

		public static int parseInt(string s)
		{
			if (s == null || !int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i))
			{
				throw new NumberFormatException(s == null ? "null" : "For input string: \"" + s + "\"");
			}
			return i;
		}

		public static int signum(int i)
		{
			return global::System.Math.Sign(i);
		}

		public override int intValue()
		{
			return value;
		}

		public override long longValue()
		{
			return value;
		}

		public int compareTo(Integer other)
		{
			return value.CompareTo(other.value);
		}

		public override bool equals(object obj)
		{
			return obj is Integer i && i.value == value;
		}

		public override int hashCode()
		{
			return value;
		}

		public override string toString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
