// Stand-in for the Java class library: org.w3c.dom.Element.
namespace org.w3c.dom
{
	public partial interface Element : Node
	{
		string getAttribute(string name);

		void setAttribute(string name, string value);

		NodeList getElementsByTagName(string name);
	}
}
