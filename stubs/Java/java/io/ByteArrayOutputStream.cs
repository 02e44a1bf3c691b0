// Stand-in for the Java class library: java.io.ByteArrayOutputStream, collecting bytes in memory.
namespace java.io
{
	public partial class ByteArrayOutputStream : OutputStream
	{
		private readonly global::System.IO.MemoryStream buffer = new global::System.IO.MemoryStream();

		public override void write(int b)
		{
			buffer.WriteByte((byte)b);
		}

		public override void write(byte[] b, int off, int len)
		{
			buffer.Write(b, off, len);
		}

		public virtual byte[] toByteArray()
		{
			return buffer.ToArray();
		}

		public override string toString()
		{
			return java.lang.String.newhelper(buffer.ToArray());
		}
	}
}
