// Stand-in for the Java class library (SAX): org.xml.sax.ContentHandler, the document events.
namespace org.xml.sax
{
	public partial interface ContentHandler
	{
		void setDocumentLocator(Locator locator);

		void startDocument();

		void endDocument();

		void startPrefixMapping(string prefix, string uri);

		void endPrefixMapping(string prefix);

		void startElement(string uri, string localName, string qName, Attributes atts);

		void endElement(string uri, string localName, string qName);

		void characters(char[] ch, int start, int length);

		void ignorableWhitespace(char[] ch, int start, int length);

		void processingInstruction(string target, string data);

		void skippedEntity(string name);
	}
}
