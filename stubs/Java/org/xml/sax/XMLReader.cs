// Stand-in for the Java class library (SAX): org.xml.sax.XMLReader, a parser that sends events to its handlers.
namespace org.xml.sax
{
	public partial interface XMLReader
	{
		ContentHandler getContentHandler();

		void setContentHandler(ContentHandler handler);

		ErrorHandler getErrorHandler();

		void setErrorHandler(ErrorHandler handler);

		EntityResolver getEntityResolver();

		void setEntityResolver(EntityResolver resolver);

		void setFeature(string name, bool value);

		void setProperty(string name, object value);

		void parse(InputSource input);
	}
}
