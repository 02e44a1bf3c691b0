// Stand-in for the Java class library (JAXP): a System.IO.TextWriter over the java.io.Writer of a
// StreamResult; it reports the output encoding, and closing it leaves the Java writer open.
using System.IO;
using System.Text;

namespace javax.xml.transform.stream
{
	internal sealed class WriterAdapter : TextWriter
	{
		private readonly java.io.Writer writer;
		private readonly Encoding encoding;

		internal WriterAdapter(java.io.Writer writer, Encoding encoding)
		{
			this.writer = writer;
			this.encoding = encoding;
		}

		public override Encoding Encoding => encoding;

		public override void Write(char value)
		{
			writer.write(value.ToString());
		}

		public override void Write(char[] buffer, int index, int count)
		{
			writer.write(new string(buffer, index, count));
		}

		public override void Write(string value)
		{
			writer.write(value);
		}

		public override void Flush()
		{
			writer.flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				writer.flush();
			}
			base.Dispose(disposing);
		}
	}
}
