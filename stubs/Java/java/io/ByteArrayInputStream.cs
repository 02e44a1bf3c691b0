// Stand-in for the Java class library: java.io.ByteArrayInputStream, reading a byte array
// (part 006's example reads stored content through it).
namespace java.io
{
	public partial class ByteArrayInputStream : InputStream
	{
		protected byte[] buf;
		protected int pos;

		public ByteArrayInputStream(byte[] buf)
		{
			this.buf = buf;
		}

		public override int read()
		{
			return pos < buf.Length ? buf[pos++] : -1;
		}

		public override int available()
		{
			return buf.Length - pos;
		}
	}
}
