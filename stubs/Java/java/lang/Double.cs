// Stand-in for the Java class library: java.lang.Double, a boxed Java double (json-simple and Gson
// give JSON numbers with a fraction or exponent as Double).
using System.Globalization;

namespace java.lang
{
	public sealed partial class Double : Number
	{
		private readonly double value;

		public Double(double value)
		{
			this.value = value;
		}

		public static Double valueOf(double d)
		{
			return new Double(d);
		}

		public double doubleValue()
		{
			return value;
		}

		public override int intValue()
		{
			return (int)value;
		}

		public override long longValue()
		{
			return (long)value;
		}

		public override bool equals(object obj)
		{
			return obj is Double d && d.value.Equals(value);
		}

		public override int hashCode()
		{
			long bits = global::System.BitConverter.DoubleToInt64Bits(value);
			return (int)(bits ^ (long)((ulong)bits >> 32));
		}

		/// <summary>Java's form: "1.0", "0.001", "1.0E7", "1.5E-5", "NaN", "Infinity".</summary>
		public override string toString()
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return double.IsNaN(value) ? "NaN" : value > 0 ? "Infinity" : "-Infinity";
			}
			double abs = global::System.Math.Abs(value);
			if (abs == 0 || (abs >= 1e-3 && abs < 1e7))
			{
				string plain = value == 0 ? (1 / value < 0 ? "-0" : "0") : value.ToString("R", CultureInfo.InvariantCulture);
				return plain.Contains(".") ? plain : plain + ".0";
			}
			string[] parts = value.ToString("0.################E0", CultureInfo.InvariantCulture).Split('E');
			return (parts[0].Contains(".") ? parts[0] : parts[0] + ".0") + "E" + parts[1];
		}
	}
}
