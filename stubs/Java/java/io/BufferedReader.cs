// Stand-in for the Java class library: java.io.BufferedReader, reading lines from another reader.
namespace java.io
{
	public partial class BufferedReader : Reader
	{
		private readonly Reader @in;
		private readonly char[] buffer;
		private int pos, count;

		public BufferedReader(Reader @in) : this(@in, 8192)
		{
		}

		public BufferedReader(Reader @in, int sz)
		{
			this.@in = @in;
			buffer = new char[sz];
		}

		private bool Fill()
		{
			if (pos < count)
			{
				return true;
			}
			int n = @in.read(buffer, 0, buffer.Length);
			pos = 0;
			count = global::System.Math.Max(n, 0);
			return n > 0;
		}

		public override int read(char[] cbuf, int off, int len)
		{
			if (!Fill())
			{
				return -1;
			}
			int n = global::System.Math.Min(len, count - pos);
			global::System.Array.Copy(buffer, pos, cbuf, off, n);
			pos += n;
			return n;
		}

		// A line ends at "\n", "\r" or "\r\n", which are not returned; null at the end of the input.
		public virtual string readLine()
		{
			global::System.Text.StringBuilder line = null;
			while (Fill())
			{
				line = line ?? new global::System.Text.StringBuilder();
				char c = buffer[pos++];
				if (c == '\n')
				{
					return line.ToString();
				}
				if (c == '\r')
				{
					if (Fill() && buffer[pos] == '\n')
					{
						pos++;
					}
					return line.ToString();
				}
				line.Append(c);
			}
			return line?.ToString();
		}

		public override void close()
		{
			@in.close();
		}
	}
}
