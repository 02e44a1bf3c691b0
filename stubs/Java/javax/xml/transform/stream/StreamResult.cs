// Stand-in for the Java class library (JAXP): javax.xml.transform.stream.StreamResult, a transformation
// output written to a java.io.Writer.
using System.Xml;

namespace javax.xml.transform.stream
{
	public partial class StreamResult : java.lang.Object, Result
	{
		private readonly java.io.Writer writer;

		public StreamResult(java.io.Writer writer)
		{
			this.writer = writer;
		}

		public virtual java.io.Writer getWriter()
		{
			return writer;
		}

		internal XmlWriter CreateWriter(XmlWriterSettings settings)
		{
			return XmlWriter.Create(new WriterAdapter(writer, settings.Encoding), settings);
		}
	}
}
