// Stand-in for the Java class library (SAX): org.xml.sax.ErrorHandler, the parser's diagnostics.
namespace org.xml.sax
{
	public partial interface ErrorHandler
	{
		void warning(SAXParseException exception);

		void error(SAXParseException exception);

		void fatalError(SAXParseException exception);
	}
}
