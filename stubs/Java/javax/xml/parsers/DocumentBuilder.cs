// Stand-in for the Java class library: javax.xml.parsers.DocumentBuilder over XmlDocument.
// Whitespace text is kept, as a Java parser keeps it; a missing file throws
// java.io.FileNotFoundException and malformed XML org.xml.sax.SAXException.
using System.IO;
using System.Xml;

namespace javax.xml.parsers
{
	public partial class DocumentBuilder : java.lang.Object
	{
		internal DocumentBuilder()
		{
		}

		public virtual org.w3c.dom.Document newDocument()
		{
			return org.w3c.dom.DomNode.Wrap(new XmlDocument());
		}

		public virtual org.w3c.dom.Document parse(java.io.File f)
		{
			return parse(f.getPath());
		}

		/// <summary>
		/// The string is opened as a file path, where Java takes a URI, so file: or http: URIs fail
		/// here.
		/// </summary>
		public virtual org.w3c.dom.Document parse(string uri)
		{
			try
			{
				using (FileStream stream = File.OpenRead(uri))
				{
					return Load(stream, null);
				}
			}
			catch (IOException e)
			{
				throw new java.io.FileNotFoundException(uri + " (" + e.Message + ")");
			}
			catch (global::System.UnauthorizedAccessException e)
			{
				throw new java.io.FileNotFoundException(uri + " (" + e.Message + ")");
			}
		}

		public virtual org.w3c.dom.Document parse(org.xml.sax.InputSource source)
		{
			// Only the character stream is used; Java would also take a byte stream or a system
			// id.
			java.io.Reader reader = source.getCharacterStream();
			global::System.Text.StringBuilder text = new global::System.Text.StringBuilder();
			for (int c = reader.read(); c != -1; c = reader.read())
			{
				text.Append((char)c);
			}
			return Load(null, new StringReader(text.ToString()));
		}

		private static org.w3c.dom.Document Load(Stream stream, TextReader text)
		{
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
			try
			{
				using (XmlReader reader = stream != null ? XmlReader.Create(stream, settings) : XmlReader.Create(text, settings))
				{
					doc.Load(reader);
				}
			}
			catch (XmlException e)
			{
				throw new org.xml.sax.SAXException(e.Message);
			}
			return org.w3c.dom.DomNode.Wrap(doc);
		}
	}
}
