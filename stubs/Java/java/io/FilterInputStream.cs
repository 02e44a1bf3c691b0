// Stand-in for the Java class library: java.io.FilterInputStream, passing reads on to another stream.
namespace java.io
{
	public partial class FilterInputStream : InputStream
	{
		protected internal volatile InputStream @in;

		protected internal FilterInputStream(InputStream @in)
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

		public override int available()
		{
			return @in.available();
		}

		public override void close()
		{
			@in.close();
		}
	}
}
