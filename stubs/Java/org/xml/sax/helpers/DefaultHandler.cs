// Stand-in for the Java class library (SAX): org.xml.sax.helpers.DefaultHandler, no-op handlers; a fatal
// error is thrown.
namespace org.xml.sax.helpers
{
	public partial class DefaultHandler : java.lang.Object, EntityResolver, ContentHandler, ErrorHandler
	{
		public virtual InputSource resolveEntity(string publicId, string systemId)
		{
			return null;
		}

		public virtual void setDocumentLocator(Locator locator)
		{
		}

		public virtual void startDocument()
		{
		}

		public virtual void endDocument()
		{
		}

		public virtual void startPrefixMapping(string prefix, string uri)
		{
		}

		public virtual void endPrefixMapping(string prefix)
		{
		}

		public virtual void startElement(string uri, string localName, string qName, Attributes atts)
		{
		}

		public virtual void endElement(string uri, string localName, string qName)
		{
		}

		public virtual void characters(char[] ch, int start, int length)
		{
		}

		public virtual void ignorableWhitespace(char[] ch, int start, int length)
		{
		}

		public virtual void processingInstruction(string target, string data)
		{
		}

		public virtual void skippedEntity(string name)
		{
		}

		public virtual void warning(SAXParseException e)
		{
		}

		public virtual void error(SAXParseException e)
		{
		}

		public virtual void fatalError(SAXParseException e)
		{
			throw e;
		}
	}
}
