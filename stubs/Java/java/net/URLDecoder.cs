// Stand-in for the Java class library: java.net.URLDecoder, decoding form text: '+' is a space
// and %xy sequences are bytes in the named charset.
namespace java.net
{
	public static partial class URLDecoder
	{
		public static string decode(string s, string enc)
		{
			global::System.Text.Encoding encoding;
			try
			{
				encoding = global::System.Text.Encoding.GetEncoding(enc);
			}
			catch (global::System.ArgumentException)
			{
				throw new java.io.UnsupportedEncodingException(enc);
			}
			return PercentDecode(s, encoding, true);
		}

		internal static string PercentDecode(string s, global::System.Text.Encoding encoding, bool plusIsSpace)
		{
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
			global::System.Collections.Generic.List<byte> bytes = new global::System.Collections.Generic.List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '%')
				{
					// A '%' with under two characters after it gets this message too, where Java
					// reports an incomplete trailing escape.
					if (i + 2 >= s.Length || !byte.TryParse(s.Substring(i + 1, 2), global::System.Globalization.NumberStyles.AllowHexSpecifier, null, out byte b))
					{
						throw new java.lang.IllegalArgumentException("URLDecoder: Illegal hex characters in escape (%) pattern");
					}
					bytes.Add(b);
					i += 2;
					continue;
				}
				if (bytes.Count > 0)
				{
					sb.Append(encoding.GetString(bytes.ToArray()));
					bytes.Clear();
				}
				sb.Append(plusIsSpace && s[i] == '+' ? ' ' : s[i]);
			}
			return sb.Append(encoding.GetString(bytes.ToArray())).ToString();
		}
	}
}
