// Stand-in for the Java class library: javax.xml.transform.dom.DOMSource, a DOM node as a
// transformation source; the transformer reads it through IXPathNavigable.
namespace javax.xml.transform.dom
{
	public partial class DOMSource : java.lang.Object, Source, global::System.Xml.XPath.IXPathNavigable
	{
		private org.w3c.dom.Node node;

		public DOMSource(org.w3c.dom.Node n)
		{
			node = n;
		}

		public virtual org.w3c.dom.Node getNode()
		{
			return node;
		}

		public virtual string getSystemId()
		{
			return null;
		}

		public global::System.Xml.XPath.XPathNavigator CreateNavigator()
		{
			return org.w3c.dom.DomNode.Unwrap(node).CreateNavigator();
		}
	}
}
