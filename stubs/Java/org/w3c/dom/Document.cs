// Stand-in for the Java class library: org.w3c.dom.Document.
namespace org.w3c.dom
{
	public partial interface Document : Node
	{
		Element createElement(string tagName);

		Element getDocumentElement();

		NodeList getElementsByTagName(string tagname);
	}
}
