// Stand-in for the Java class library: javax.xml.transform.dom.DOMSource, a DOM node as a
// transformation source.
namespace javax.xml.transform.dom
{
	public partial class DOMSource : java.lang.Object, Source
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
	}
}
