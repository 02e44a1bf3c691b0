// Stand-in for Apache HttpClient 4 (org.apache.http.util.EntityUtils), as part 003 calls it.
using System.IO;
using System.Text;

namespace org.apache.http.util
{
	public class EntityUtils : java.lang.Object
	{
		/// <summary>
		/// Releases what the entity holds; a null entity is ignored. The stand-in client reads every
		/// body in full before returning, so there is no connection to give back.
		/// </summary>
		public static void consume(HttpEntity entity)
		{
		}

		/// <summary>
		/// The body as text, decoded with the charset of its Content-Type or, when it names none, with
		/// the given default (ISO-8859-1 when that is null).
		/// </summary>
		public static string toString(HttpEntity entity, string defaultCharset)
		{
			if (entity == null)
			{
				throw new java.lang.IllegalArgumentException("HTTP entity may not be null");
			}
			string charset = null;
			byte[] bytes;
			if (entity is impl.client.ResponseEntity received)
			{
				bytes = received.bytes;
				charset = Charset(received.contentType);
			}
			else
			{
				java.io.InputStream stream = entity.getContent();
				MemoryStream buffer = new MemoryStream();
				byte[] chunk = new byte[4096];
				for (int n = stream.read(chunk); n != -1; n = stream.read(chunk))
				{
					buffer.Write(chunk, 0, n);
				}
				stream.close();
				bytes = buffer.ToArray();
			}
			return Encoding.GetEncoding(charset ?? defaultCharset ?? "ISO-8859-1").GetString(bytes);
		}

		private static string Charset(string contentType)
		{
			if (contentType == null)
			{
				return null;
			}
			foreach (string param in contentType.Split(';'))
			{
				string p = param.Trim();
				if (p.StartsWith("charset=", global::System.StringComparison.OrdinalIgnoreCase))
				{
					return p.Substring(8).Trim('"');
				}
			}
			return null;
		}
	}
}
