// Stand-in for the Java class library: java.io.InputStream, the base of the byte input streams.
namespace java.io
{
	public abstract partial class InputStream : java.lang.Object
	{
		public abstract int read();

		public virtual int read(byte[] b)
		{
			return read(b, 0, b.Length);
		}

		// Java's contract: -1 at the end of the stream, else at least one byte.
		public virtual int read(byte[] b, int off, int len)
		{
			if (len == 0)
			{
				return 0;
			}
			int c = read();
			if (c < 0)
			{
				return -1;
			}
			b[off] = (byte)c;
			int n = 1;
			while (n < len && available() > 0 && (c = read()) >= 0)
			{
				b[off + n++] = (byte)c;
			}
			return n;
		}

		public virtual int available()
		{
			return 0;
		}

		public virtual void close()
		{
		}
	}
}
