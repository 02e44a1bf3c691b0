// Stand-in for Commons HttpClient 3 (org.apache.commons.httpclient.util.URIUtil): the escaping that
// part 003 applies to whole request URLs, written from its callers.
using System.Text;

namespace org.apache.commons.httpclient.util
{
	public static class URIUtil
	{
		// RFC 2396 "uric" without '%': reserved ";/?:@&=+$," and unreserved (alphanumerics and "-_.!~*'()").
		private const string Allowed = ";/?:@&=+$,-_.!~*'()";

		/// <summary>Escapes every character outside the RFC 2396 query set as %XX of its UTF-8 bytes.</summary>
		public static string encodeQuery(string unescaped)
		{
			return encodeQuery(unescaped, "UTF-8");
		}

		public static string encodeQuery(string unescaped, string charset)
		{
			if (unescaped == null)
			{
				return null;
			}
			byte[] bytes = Encoding.GetEncoding(charset).GetBytes(unescaped);
			StringBuilder sb = new StringBuilder(bytes.Length);
			foreach (byte b in bytes)
			{
				char c = (char)b;
				if (b < 128 && (char.IsLetterOrDigit(c) || Allowed.IndexOf(c) >= 0))
				{
					sb.Append(c);
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}
