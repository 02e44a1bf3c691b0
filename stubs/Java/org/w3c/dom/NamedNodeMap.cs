// Stand-in for the Java class library: org.w3c.dom.NamedNodeMap.
namespace org.w3c.dom
{
	public partial interface NamedNodeMap
	{
		Node getNamedItem(string name);
	}
}
