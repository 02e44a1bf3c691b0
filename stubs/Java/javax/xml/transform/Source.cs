// Stand-in for the Java class library (JAXP): javax.xml.transform.Source, an input of a transformation.
// The stand-in transformer reads a SAXSource through its XMLReader, a StreamSource from its system id,
// and any other Source that is also a System.Xml.XPath.IXPathNavigable (a DOM source) as it stands.
namespace javax.xml.transform
{
	public partial interface Source
	{
		string getSystemId();
	}
}
