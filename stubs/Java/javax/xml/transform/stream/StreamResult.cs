// Stand-in for the Java class library (JAXP): javax.xml.transform.stream.StreamResult, a transformation
// output written to a java.io.Writer.
using System.Xml;

namespace javax.xml.transform.stream
{
	public partial class StreamResult : java.lang.Object, Result
	{
		private readonly java.io.Writer writer;
		private readonly java.io.File file;

		public StreamResult(java.io.Writer writer)
		{
			this.writer = writer;
		}

		public StreamResult(java.io.File file)
		{
			this.file = file;
		}

		public virtual java.io.Writer getWriter()
		{
			return writer;
		}

		/// <summary>
		/// Java also takes an OutputStream or system id; here only Writer or File.
		/// </summary>
		internal XmlWriter CreateWriter(XmlWriterSettings settings)
		{
			if (writer == null)
			{
				return XmlWriter.Create(global::System.IO.File.Create(file.getAbsolutePath()), settings);
			}
			return XmlWriter.Create(new WriterAdapter(writer, settings.Encoding), settings);
		}
	}
}
