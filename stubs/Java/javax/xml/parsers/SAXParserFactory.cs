// Stand-in for the Java class library (JAXP): javax.xml.parsers.SAXParserFactory, handing out parsers
// over System.Xml.
namespace javax.xml.parsers
{
	public partial class SAXParserFactory : java.lang.Object
	{
		protected SAXParserFactory()
		{
		}

		public static SAXParserFactory newInstance()
		{
			return new SAXParserFactory();
		}

		public virtual SAXParser newSAXParser()
		{
			return new SAXParser();
		}
	}
}
