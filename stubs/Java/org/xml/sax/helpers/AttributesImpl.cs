// Stand-in for the Java class library (SAX): org.xml.sax.helpers.AttributesImpl, a list of attributes
// that a parser fills.
using System.Collections.Generic;

namespace org.xml.sax.helpers
{
	public partial class AttributesImpl : java.lang.Object, Attributes
	{
		private readonly List<string[]> attributes = new List<string[]>();

		public virtual void addAttribute(string uri, string localName, string qName, string type, string value)
		{
			attributes.Add(new[] { uri, localName, qName, type, value });
		}

		public virtual int getLength()
		{
			return attributes.Count;
		}

		public virtual string getURI(int index)
		{
			return attributes[index][0];
		}

		public virtual string getLocalName(int index)
		{
			return attributes[index][1];
		}

		public virtual string getQName(int index)
		{
			return attributes[index][2];
		}

		public virtual string getValue(int index)
		{
			return attributes[index][4];
		}
	}
}
