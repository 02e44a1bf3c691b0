// Stand-in for the Java class library: java.nio.charset.Charset over a .NET Encoding.
namespace java.nio.charset
{
	public partial class Charset : java.lang.Object
	{
		private readonly global::System.Text.Encoding encoding;

		private Charset(global::System.Text.Encoding encoding)
		{
			this.encoding = encoding;
		}

		public static Charset defaultCharset()
		{
			return new Charset(global::System.Text.Encoding.Default);
		}

		public static Charset forName(string charsetName)
		{
			return new Charset(global::System.Text.Encoding.GetEncoding(charsetName));
		}

		/// <summary>The canonical name, such as "UTF-8".</summary>
		public string name()
		{
			return encoding.WebName.ToUpperInvariant();
		}

		public CharBuffer decode(ByteBuffer bb)
		{
			return new CharBuffer(encoding.GetString(bb.bytes));
		}
	}
}
