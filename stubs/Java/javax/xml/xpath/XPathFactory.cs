// Stand-in for the Java class library: javax.xml.xpath.XPathFactory over System.Xml.XPath.
namespace javax.xml.xpath
{
	public partial class XPathFactory : java.lang.Object
	{
		protected XPathFactory()
		{
		}

		public static XPathFactory newInstance()
		{
			return new XPathFactory();
		}

		public virtual XPath newXPath()
		{
			return new XPath();
		}
	}
}
