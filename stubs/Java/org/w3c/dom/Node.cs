// Stand-in for the Java class library: org.w3c.dom.Node, over System.Xml (see DomNode).
namespace org.w3c.dom
{
	public partial interface Node
	{
		short getNodeType();

		string getNodeValue();

		string getTextContent();

		Node getFirstChild();

		Node getNextSibling();

		Node getParentNode();

		NamedNodeMap getAttributes();

		Node appendChild(Node newChild);

		Node insertBefore(Node newChild, Node refChild);

		void normalize();

		public static partial class __Fields
		{
			public const short ELEMENT_NODE = 1;
		}
	}
}
