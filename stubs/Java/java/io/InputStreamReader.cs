// Stand-in for the Java class library: java.io.InputStreamReader, decoding the bytes of a stream
// in a named charset or the default one.
namespace java.io
{
	public partial class InputStreamReader : Reader
	{
		private readonly InputStream @in;
		private readonly global::System.Text.Decoder decoder;
		private readonly byte[] bytes = new byte[8192];
		private char[] chars = new char[0];
		private int charPos, charCount;
		private bool eof;

		public InputStreamReader(InputStream @in) : this(@in, global::System.Text.Encoding.Default)
		{
		}

		public InputStreamReader(InputStream @in, string charsetName) : this(@in, OutputStreamWriter.GetEncoding(charsetName))
		{
		}

		private InputStreamReader(InputStream @in, global::System.Text.Encoding encoding)
		{
			this.@in = @in;
			decoder = encoding.GetDecoder();
		}

		public override int read(char[] cbuf, int off, int len)
		{
			// A request for zero characters still reads from the stream here and gives -1 at its
			// end, whereas Java returns 0 at once.
			while (charPos == charCount)
			{
				if (eof)
				{
					return -1;
				}
				int n = @in.read(bytes, 0, bytes.Length);
				eof = n < 0;
				n = global::System.Math.Max(n, 0);
				chars = new char[decoder.GetCharCount(bytes, 0, n, eof)];
				charCount = decoder.GetChars(bytes, 0, n, chars, 0, eof);
				charPos = 0;
			}
			int count = global::System.Math.Min(len, charCount - charPos);
			global::System.Array.Copy(chars, charPos, cbuf, off, count);
			charPos += count;
			return count;
		}

		public override void close()
		{
			@in.close();
		}
	}
}
