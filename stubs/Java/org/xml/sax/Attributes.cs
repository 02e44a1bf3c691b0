// Stand-in for the Java class library (SAX): org.xml.sax.Attributes, an element's attribute list.
namespace org.xml.sax
{
	public partial interface Attributes
	{
		int getLength();

		string getURI(int index);

		string getLocalName(int index);

		string getQName(int index);

		string getValue(int index);
	}
}
