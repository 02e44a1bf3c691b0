// Stand-in for the Java class library: java.lang.String's helpers. C# string is Java's String;
// the converted code calls its instance methods through these statics (IKVM's instancehelper_*).
using System.Text.RegularExpressions;

namespace java.lang
{
	public static partial class String
	{
		public static string newhelper(byte[] bytes)
		{
			return global::System.Text.Encoding.Default.GetString(bytes);
		}

		public static string newhelper(byte[] bytes, string charsetName)
		{
			return global::System.Text.Encoding.GetEncoding(charsetName).GetString(bytes);
		}

		public static string valueOf(object obj)
		{
			return obj == null ? "null" : obj is bool b ? valueOf(b) : obj.ToString();
		}

		public static string valueOf(bool b)
		{
			return b ? "true" : "false";
		}

		public static byte[] instancehelper_getBytes(string s)
		{
			return global::System.Text.Encoding.Default.GetBytes(s);
		}

		public static int instancehelper_length(string s)
		{
			return s.Length;
		}

		public static bool instancehelper_isEmpty(string s)
		{
			return s.Length == 0;
		}

		public static bool instancehelper_equals(string s, object obj)
		{
			return s.Equals(obj);
		}

		public static bool instancehelper_equalsIgnoreCase(string s, string other)
		{
			return other != null && s.Length == other.Length && instancehelper_compareToIgnoreCase(s, other) == 0;
		}

		public static int instancehelper_compareToIgnoreCase(string s, string other)
		{
			int n = global::System.Math.Min(s.Length, other.Length);
			for (int i = 0; i < n; i++)
			{
				char a = char.ToLowerInvariant(char.ToUpperInvariant(s[i]));
				char b = char.ToLowerInvariant(char.ToUpperInvariant(other[i]));
				if (a != b)
				{
					return a - b;
				}
			}
			return s.Length - other.Length;
		}

		public static int instancehelper_hashCode(string s)
		{
			int h = 0;
			foreach (char c in s)
			{
				h = unchecked(31 * h + c);
			}
			return h;
		}

		public static bool instancehelper_startsWith(string s, string prefix)
		{
			return s.StartsWith(prefix, global::System.StringComparison.Ordinal);
		}

		public static int instancehelper_indexOf(string s, int ch)
		{
			// A code point above U+FFFF is cut to its low 16 bits, where Java searches for the
			// supplementary character.
			return s.IndexOf((char)ch);
		}

		public static int instancehelper_lastIndexOf(string s, int ch)
		{
			return s.LastIndexOf((char)ch);
		}

		public static int instancehelper_lastIndexOf(string s, string str)
		{
			return s.LastIndexOf(str, global::System.StringComparison.Ordinal);
		}

		public static string instancehelper_substring(string s, int begin)
		{
			return instancehelper_substring(s, begin, s.Length);
		}

		public static string instancehelper_substring(string s, int begin, int end)
		{
			if (begin < 0 || end > s.Length || begin > end)
			{
				throw new StringIndexOutOfBoundsException("begin " + begin + ", end " + end + ", length " + s.Length);
			}
			return s.Substring(begin, end - begin);
		}

		public static string instancehelper_replace(string s, char oldChar, char newChar)
		{
			return s.Replace(oldChar, newChar);
		}

		public static string instancehelper_replaceAll(string s, string regex, string replacement)
		{
			return java.util.regex.Pattern.compile(regex).regex.Replace(s, m => JavaReplacement(m, replacement));
		}

		// Java's replacement syntax: $n names a group, a backslash takes the next character literally.
		private static string JavaReplacement(Match m, string replacement)
		{
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
			for (int i = 0; i < replacement.Length; i++)
			{
				char c = replacement[i];
				if (c == '\\' && i + 1 < replacement.Length)
				{
					sb.Append(replacement[++i]);
				}
				else if (c == '$' && i + 1 < replacement.Length && char.IsDigit(replacement[i + 1]))
				{
					// One digit only, and a missing group gives empty text; Java reads more digits
					// while the group exists and throws for a missing group.
					sb.Append(m.Groups[replacement[++i] - '0'].Value);
				}
				else
				{
					// A '$' before a non-digit or a trailing lone backslash is kept as text; Java
					// throws IllegalArgumentException for both.
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static string[] instancehelper_split(string s, string regex)
		{
			return java.util.regex.Pattern.compile(regex).split(s);
		}
	}
}
