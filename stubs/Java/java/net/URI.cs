// Stand-in for the Java class library: java.net.URI, parsing a URI reference as Java does (a
// character Java refuses, such as a space or a backslash, gives URISyntaxException).
using System.Text;

namespace java.net
{
	public sealed partial class URI : java.lang.Object
	{
		private const string Allowed = "_-!.~'()*,;:$&+=?/[]@#%";
		private readonly string str;
		private readonly string scheme;
		private readonly string rawPath;

		public URI(string str)
		{
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				// One set serves the whole string, so '[', ']' or a second '#' pass anywhere; Java
				// checks each component and rejects them out of place.
				bool ok = c < 128 ? char.IsLetterOrDigit(c) || Allowed.IndexOf(c) >= 0 : !char.IsControl(c) && !char.IsWhiteSpace(c);
				if (c == '%' && !(i + 2 < str.Length && IsHex(str[i + 1]) && IsHex(str[i + 2])))
				{
					ok = false;
				}
				if (!ok)
				{
					throw new URISyntaxException(str, "Illegal character in path at index " + i);
				}
			}
			this.str = str;
			string rest = str;
			int colon = str.IndexOf(':');
			if (colon > 0 && char.IsLetter(str[0]) && str.IndexOfAny(new[] { '/', '?', '#' }) is int stop && (stop < 0 || colon < stop))
			{
				scheme = str.Substring(0, colon);
				rest = str.Substring(colon + 1);
			}
			int end = rest.IndexOfAny(new[] { '?', '#' });
			rest = end < 0 ? rest : rest.Substring(0, end);
			if (rest.StartsWith("//"))
			{
				int slash = rest.IndexOf('/', 2);
				rest = slash < 0 ? "" : rest.Substring(slash);
			}
			rawPath = scheme != null && !rest.StartsWith("/") ? null : rest;
		}

		private static bool IsHex(char c)
		{
			return c >= '0' && c <= '9' || c >= 'a' && c <= 'f' || c >= 'A' && c <= 'F';
		}

		public static URI create(string str)
		{
			try
			{
				return new URI(str);
			}
			catch (URISyntaxException e)
			{
				throw new java.lang.IllegalArgumentException(e.getMessage());
			}
		}

		// For File.toURI: "file:" and the path, with the ASCII characters a URI path may not hold quoted.
		internal static URI FromFilePath(string path)
		{
			StringBuilder sb = new StringBuilder("file:");
			foreach (char c in path)
			{
				bool keep = c < 128 ? char.IsLetterOrDigit(c) || "_-!.~'()*,;:$&+=/@".IndexOf(c) >= 0 : !char.IsControl(c) && !char.IsWhiteSpace(c);
				foreach (byte b in keep ? new byte[0] : Encoding.UTF8.GetBytes(c.ToString()))
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
				sb.Append(keep ? c.ToString() : "");
			}
			return new URI(sb.ToString());
		}

		public bool isAbsolute()
		{
			return scheme != null;
		}

		public string getScheme()
		{
			return scheme;
		}

		public string getPath()
		{
			return rawPath == null ? null : URLDecoder.PercentDecode(rawPath, Encoding.UTF8, false);
		}

		public URL toURL()
		{
			if (!isAbsolute())
			{
				throw new java.lang.IllegalArgumentException("URI is not absolute");
			}
			return new URL(str);
		}

		public override bool equals(object obj)
		{
			// Exact text comparison; Java ignores case in the scheme, the host and hex escapes.
			return obj is URI u && u.str == str;
		}

		public override int hashCode()
		{
			return java.lang.String.instancehelper_hashCode(str);
		}

		public override string toString()
		{
			return str;
		}
	}
}
