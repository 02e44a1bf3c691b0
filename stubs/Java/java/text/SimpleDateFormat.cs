// Stand-in for the Java class library: java.text.SimpleDateFormat over .NET custom date formats in
// the local time zone, with English names unless a locale is given. The Java letters are
// translated: y M d H h m s S E a as .NET has them, z/Z as an offset such as -0800 (parse also
// takes -08:00). parse throws java.text.ParseException when the text does not match.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace java.text
{
	public partial class SimpleDateFormat : DateFormat
	{
		private readonly string pattern;

		private readonly CultureInfo culture = CultureInfo.InvariantCulture;

		public SimpleDateFormat(string pattern)
		{
			this.pattern = pattern;
		}

		public SimpleDateFormat(string pattern, java.util.Locale locale) : this(pattern)
		{
			this.culture = locale.culture;
		}

		public override string format(java.util.Date date)
		{
			global::System.DateTimeOffset time = global::System.DateTimeOffset.FromUnixTimeMilliseconds(date.getTime()).ToLocalTime();
			string offset = time.ToString("zzz", CultureInfo.InvariantCulture).Replace(":", "");
			return time.ToString(Translate(pattern), culture).Replace("\u0001", offset);
		}

		public override java.util.Date parse(string source)
		{
			if (source == null)
			{
				throw new java.lang.NullPointerException();
			}
			// .NET reads an offset only with a colon, so -0800 becomes -08:00 first.
			string text = Regex.Replace(source, "([+-])(\\d\\d)(\\d\\d)(?!\\d)", "$1$2:$3");
			string format = Translate(pattern).Replace("\u0001", "zzz");
			DateTimeStyles styles = format.Contains("zzz") ? DateTimeStyles.None : DateTimeStyles.AssumeLocal;
			if (!global::System.DateTimeOffset.TryParseExact(text, format, culture, styles, out global::System.DateTimeOffset time))
			{
				throw new ParseException("Unparseable date: \"" + source + "\"", 0);
			}
			return new java.util.Date(time.ToUnixTimeMilliseconds());
		}

		/// <summary>The .NET format for the Java pattern; \u0001 marks where the offset goes.</summary>
		private static string Translate(string javaPattern)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < javaPattern.Length;)
			{
				char c = javaPattern[i];
				int n = 1;
				while (i + n < javaPattern.Length && javaPattern[i + n] == c)
				{
					n++;
				}
				if (c == '\'')
				{
					int end = javaPattern.IndexOf('\'', i + 1);
					if (end < 0)
					{
						end = javaPattern.Length;
					}
					sb.Append('\'').Append(javaPattern, i + 1, end - i - 1).Append('\'');
					i = end + 1;
					continue;
				}
				switch (c)
				{
					case 'y':
						sb.Append(n == 2 ? "yy" : "yyyy");
						break;
					case 'M':
					case 'd':
					case 'H':
					case 'h':
					case 'm':
					case 's':
						sb.Append(c, global::System.Math.Min(n, c == 'M' ? 4 : 2));
						break;
					case 'S':
						sb.Append('f', global::System.Math.Min(n, 7));
						break;
					case 'E':
						sb.Append(n >= 4 ? "dddd" : "ddd");
						break;
					case 'a':
						sb.Append("tt");
						break;
					case 'z':
					case 'Z':
						sb.Append('\u0001');
						break;
					default:
						if (char.IsLetter(c))
						{
							throw new java.lang.IllegalArgumentException("Illegal pattern character '" + c + "'");
						}
						for (int k = 0; k < n; k++)
						{
							sb.Append('\\').Append(c);
						}
						break;
				}
				i += n;
			}
			return sb.ToString();
		}
	}
}
