// Stand-in for the Java class library: a NodeList over a System.Xml node list (live, as in the DOM).
using System.Xml;

namespace org.w3c.dom
{
	internal sealed partial class DomNodeList : java.lang.Object, NodeList
	{
		private readonly XmlNodeList list;

		internal DomNodeList(XmlNodeList list)
		{
			this.list = list;
		}

		public int getLength()
		{
			return list.Count;
		}

		public Node item(int index)
		{
			return index < 0 || index >= list.Count ? null : DomNode.Wrap(list[index]);
		}
	}
}
