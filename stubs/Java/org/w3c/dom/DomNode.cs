// Stand-in for the Java class library: the one class behind the org.w3c.dom interfaces, a wrapper
// around a System.Xml node. Each XmlNode has one wrapper, so a node found again is the same object.
using System.Runtime.CompilerServices;
using System.Xml;

namespace org.w3c.dom
{
	internal sealed partial class DomNode : java.lang.Object, Node, Element, Document
	{
		private static readonly ConditionalWeakTable<XmlNode, DomNode> wrappers = new ConditionalWeakTable<XmlNode, DomNode>();

		internal readonly XmlNode xml;

		private DomNode(XmlNode xml)
		{
			this.xml = xml;
		}

		internal static DomNode Wrap(XmlNode xml)
		{
			return xml == null ? null : wrappers.GetValue(xml, x => new DomNode(x));
		}

		internal static XmlNode Unwrap(Node node)
		{
			return node == null ? null : ((DomNode)node).xml;
		}

		private XmlDocument Owner
		{
			get { return xml as XmlDocument ?? xml.OwnerDocument; }
		}

		public short getNodeType()
		{
			switch (xml.NodeType)
			{
				case XmlNodeType.Element: return 1;
				case XmlNodeType.Attribute: return 2;
				case XmlNodeType.Text:
				case XmlNodeType.Whitespace:
				case XmlNodeType.SignificantWhitespace: return 3;
				case XmlNodeType.CDATA: return 4;
				case XmlNodeType.EntityReference: return 5;
				case XmlNodeType.Entity: return 6;
				case XmlNodeType.ProcessingInstruction: return 7;
				case XmlNodeType.Comment: return 8;
				case XmlNodeType.Document: return 9;
				case XmlNodeType.DocumentType: return 10;
				case XmlNodeType.DocumentFragment: return 11;
				default: return 12;
			}
		}

		public string getNodeValue()
		{
			return xml.Value;
		}

		public string getTextContent()
		{
			return xml is XmlDocument ? null : xml.InnerText;
		}

		public Node getFirstChild()
		{
			return Wrap(xml.FirstChild);
		}

		public Node getNextSibling()
		{
			return Wrap(xml.NextSibling);
		}

		public Node getParentNode()
		{
			return Wrap(xml.ParentNode);
		}

		public NamedNodeMap getAttributes()
		{
			return xml.Attributes == null ? null : new DomNamedNodeMap(xml.Attributes);
		}

		public Node appendChild(Node newChild)
		{
			try
			{
				return Wrap(xml.AppendChild(Unwrap(newChild)));
			}
			catch (global::System.Exception e) when (e is global::System.InvalidOperationException || e is global::System.ArgumentException)
			{
				// Every failure gets code 3 (HIERARCHY_REQUEST_ERR) here, but Java gives
				// WRONG_DOCUMENT_ERR (4) for a node from another document.
				throw new DOMException(3, e.Message);
			}
		}

		public Node insertBefore(Node newChild, Node refChild)
		{
			try
			{
				return Wrap(xml.InsertBefore(Unwrap(newChild), Unwrap(refChild)));
			}
			catch (global::System.Exception e) when (e is global::System.InvalidOperationException || e is global::System.ArgumentException)
			{
				// Every failure gets code 8 (NOT_FOUND_ERR) here, but Java keeps that code for a
				// reference node that is not a child.
				throw new DOMException(8, e.Message);
			}
		}

		public void normalize()
		{
			xml.Normalize();
		}

		public string getAttribute(string name)
		{
			return ((XmlElement)xml).GetAttribute(name);
		}

		public void setAttribute(string name, string value)
		{
			try
			{
				((XmlElement)xml).SetAttribute(name, value);
			}
			catch (XmlException e)
			{
				throw new DOMException(5, e.Message);
			}
		}

		public NodeList getElementsByTagName(string name)
		{
			XmlNodeList list = xml is XmlDocument d ? d.GetElementsByTagName(name) : ((XmlElement)xml).GetElementsByTagName(name);
			return new DomNodeList(list);
		}

		public Element createElement(string tagName)
		{
			try
			{
				return Wrap(Owner.CreateElement(tagName));
			}
			catch (XmlException e)
			{
				throw new DOMException(5, e.Message);
			}
		}

		public Element getDocumentElement()
		{
			return Wrap(((XmlDocument)xml).DocumentElement);
		}

		public override string toString()
		{
			return "[" + xml.Name + ": " + xml.Value + "]";
		}
	}
}
