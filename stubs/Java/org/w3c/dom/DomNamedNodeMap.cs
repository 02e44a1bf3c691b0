// Stand-in for the Java class library: a NamedNodeMap over an element's System.Xml attributes.
using System.Xml;

namespace org.w3c.dom
{
	internal sealed partial class DomNamedNodeMap : java.lang.Object, NamedNodeMap
	{
		private readonly XmlAttributeCollection attributes;

		internal DomNamedNodeMap(XmlAttributeCollection attributes)
		{
			this.attributes = attributes;
		}

		public Node getNamedItem(string name)
		{
			return DomNode.Wrap(attributes[name]);
		}
	}
}
