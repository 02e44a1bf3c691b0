// Stand-in for the Java class library: java.io.FilterInputStream, a stream that hands every call on to
// the stream it wraps.
namespace java.io
{
	public partial class FilterInputStream : InputStream
	{
		protected volatile InputStream @in;

		protected FilterInputStream(InputStream @in)
		{
			this.@in = @in;
		}

		public override int read()
		{
			return @in.read();
		}

		public override int read(byte[] b, int off, int len)
		{
			return @in.read(b, off, len);
		}

		public override void close()
		{
			@in.close();
		}
	}
}
