// Stand-in for the Java class library: java.util.regex.Pattern over System.Text.RegularExpressions.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace java.util.regex
{
	public sealed partial class Pattern : java.lang.Object
	{
		internal readonly Regex regex;

		private Pattern(string regex)
		{
			this.regex = new Regex(regex, RegexOptions.CultureInvariant);
		}

		public static Pattern compile(string regex)
		{
			return new Pattern(regex);
		}

		public static string quote(string s)
		{
			return Regex.Escape(s);
		}

		// Java's split: a zero-width match at the start gives no leading empty string, and
		// trailing empty strings are dropped.
		public string[] split(string input)
		{
			List<string> parts = new List<string>();
			int start = 0;
			foreach (Match m in regex.Matches(input))
			{
				if (m.Length == 0 && m.Index == 0)
				{
					continue;
				}
				parts.Add(input.Substring(start, m.Index - start));
				start = m.Index + m.Length;
			}
			if (parts.Count == 0)
			{
				return new string[] { input };
			}
			parts.Add(input.Substring(start));
			int n = parts.Count;
			while (n > 0 && parts[n - 1].Length == 0)
			{
				n--;
			}
			return parts.GetRange(0, n).ToArray();
		}
	}
}
