// Stand-in for the Java class library: java.io.OutputStream, the base of the byte output streams.
namespace java.io
{
	public abstract partial class OutputStream : java.lang.Object
	{
		public abstract void write(int b);

		public virtual void write(byte[] b)
		{
			write(b, 0, b.Length);
		}

		public virtual void write(byte[] b, int off, int len)
		{
			for (int i = 0; i < len; i++)
			{
				write(b[off + i]);
			}
		}

		public virtual void flush()
		{
		}

		public virtual void close()
		{
		}
	}
}
