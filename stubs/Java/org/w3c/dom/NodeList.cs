// Stand-in for the Java class library: org.w3c.dom.NodeList.
namespace org.w3c.dom
{
	public partial interface NodeList
	{
		int getLength();

		Node item(int index);
	}
}
