// Stand-in for the Java class library (JAXP): the content handler with which the stand-in transformer
// builds an XmlDocument from the SAX events of a source's XMLReader.
using System.Collections.Generic;
using System.Xml;

namespace javax.xml.transform
{
	internal sealed class SAXDocumentBuilder : org.xml.sax.helpers.DefaultHandler
	{
		private const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";
		internal readonly XmlDocument Document = new XmlDocument();
		private readonly List<string[]> prefixes = new List<string[]>();
		private XmlNode current;

		public override void startDocument()
		{
			current = Document;
		}

		public override void startPrefixMapping(string prefix, string uri)
		{
			prefixes.Add(new[] { prefix, uri });
		}

		public override void startElement(string uri, string localName, string qName, org.xml.sax.Attributes atts)
		{
			XmlElement element = Document.CreateElement(Prefix(qName), LocalName(localName, qName), uri);
			foreach (string[] mapping in prefixes)
			{
				XmlAttribute declaration = mapping[0].Length == 0 ? Document.CreateAttribute("", "xmlns", XmlnsNamespace) : Document.CreateAttribute("xmlns", mapping[0], XmlnsNamespace);
				declaration.Value = mapping[1];
				element.Attributes.Append(declaration);
			}
			prefixes.Clear();
			for (int i = 0; i < atts.getLength(); i++)
			{
				XmlAttribute attribute = Document.CreateAttribute(Prefix(atts.getQName(i)), LocalName(atts.getLocalName(i), atts.getQName(i)), atts.getURI(i));
				attribute.Value = atts.getValue(i);
				element.Attributes.Append(attribute);
			}
			current.AppendChild(element);
			current = element;
		}

		public override void endElement(string uri, string localName, string qName)
		{
			current = current.ParentNode;
		}

		public override void characters(char[] ch, int start, int length)
		{
			// Text outside an element is dropped. Comments never reach the built document, because
			// the reader is given this object only as its content handler.
			if (current is XmlElement)
			{
				if (current.LastChild is XmlText text)
				{
					text.AppendData(new string(ch, start, length));
				}
				else
				{
					current.AppendChild(Document.CreateTextNode(new string(ch, start, length)));
				}
			}
		}

		public override void processingInstruction(string target, string data)
		{
			current.AppendChild(Document.CreateProcessingInstruction(target, data));
		}

		private static string Prefix(string qName)
		{
			int colon = qName.IndexOf(':');
			return colon < 0 ? "" : qName.Substring(0, colon);
		}

		private static string LocalName(string localName, string qName)
		{
			return string.IsNullOrEmpty(localName) ? qName.Substring(qName.IndexOf(':') + 1) : localName;
		}
	}
}
