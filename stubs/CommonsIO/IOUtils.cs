// Stand-in for Commons IO (org.apache.commons.io.IOUtils): the stream copies part 003 calls.
namespace org.apache.commons.io
{
	public class IOUtils : java.lang.Object
	{
		/// <summary>Copies all characters; returns the count, or -1 when it exceeds int range.</summary>
		public static int copy(java.io.Reader input, java.io.Writer output)
		{
			char[] buffer = new char[4096];
			long count = 0;
			for (int n = input.read(buffer, 0, buffer.Length); n != -1; n = input.read(buffer, 0, buffer.Length))
			{
				output.write(new string(buffer, 0, n));
				count += n;
			}
			return count > int.MaxValue ? -1 : (int)count;
		}

		/// <summary>Copies all bytes and returns their count; neither stream is closed.</summary>
		public static long copyLarge(java.io.InputStream input, java.io.OutputStream output)
		{
			byte[] buffer = new byte[4096];
			long count = 0;
			for (int n = input.read(buffer); n != -1; n = input.read(buffer))
			{
				output.write(buffer, 0, n);
				count += n;
			}
			return count;
		}

		/// <summary>The rest of the stream decoded with the named charset.</summary>
		public static string toString(java.io.InputStream input, string encoding)
		{
			global::System.IO.MemoryStream bytes = new global::System.IO.MemoryStream();
			byte[] buffer = new byte[4096];
			for (int n = input.read(buffer); n != -1; n = input.read(buffer))
			{
				bytes.Write(buffer, 0, n);
			}
			return global::System.Text.Encoding.GetEncoding(encoding).GetString(bytes.ToArray());
		}
	}
}
