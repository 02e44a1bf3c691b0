// Stand-in for the Java class library: java.io.OutputStreamWriter, encoding text onto a byte
// stream in a named charset or the default one.
namespace java.io
{
	public partial class OutputStreamWriter : Writer
	{
		private readonly OutputStream @out;
		private readonly global::System.Text.Encoding encoding;

		public OutputStreamWriter(OutputStream @out) : this(@out, global::System.Text.Encoding.Default)
		{
		}

		public OutputStreamWriter(OutputStream @out, string charsetName) : this(@out, GetEncoding(charsetName))
		{
		}

		private OutputStreamWriter(OutputStream @out, global::System.Text.Encoding encoding)
		{
			this.@out = @out;
			this.encoding = encoding;
		}

		internal static global::System.Text.Encoding GetEncoding(string charsetName)
		{
			try
			{
				return global::System.Text.Encoding.GetEncoding(charsetName);
			}
			catch (global::System.ArgumentException)
			{
				// A null charset name also ends here, through ArgumentNullException, whereas Java
				// throws NullPointerException for it.
				throw new UnsupportedEncodingException(charsetName);
			}
		}

		public override void write(string str)
		{
			byte[] b = encoding.GetBytes(str);
			@out.write(b, 0, b.Length);
		}

		public override void flush()
		{
			@out.flush();
		}

		public override void close()
		{
			@out.close();
		}
	}
}
