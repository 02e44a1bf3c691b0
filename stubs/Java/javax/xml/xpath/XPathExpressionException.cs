// Stand-in for the Java class library: javax.xml.xpath.XPathExpressionException.
namespace javax.xml.xpath
{
	public partial class XPathExpressionException : java.lang.Exception
	{
		public XPathExpressionException(string message) : base(message)
		{
		}
	}
}
