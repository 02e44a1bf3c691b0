// Stand-in for the Java class library (JAXP): javax.xml.parsers.SAXParser, holding one SAX reader over System.Xml.
namespace javax.xml.parsers
{
	public partial class SAXParser : java.lang.Object
	{
		private readonly SAXReader reader = new SAXReader();

		protected internal SAXParser()
		{
		}

		public virtual org.xml.sax.XMLReader getXMLReader()
		{
			return reader;
		}
	}
}
