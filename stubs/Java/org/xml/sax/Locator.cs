// Stand-in for the Java class library (SAX): org.xml.sax.Locator, where the parser is in the document.
namespace org.xml.sax
{
	public partial interface Locator
	{
		string getPublicId();

		string getSystemId();

		int getLineNumber();

		int getColumnNumber();
	}
}
