// Stand-in for the Java class library: javax.xml.xpath.XPath (a class here; the members called).
namespace javax.xml.xpath
{
	public partial class XPath : java.lang.Object
	{
		internal XPath()
		{
		}

		public virtual XPathExpression compile(string expression)
		{
			try
			{
				global::System.Xml.XPath.XPathExpression.Compile(expression);
			}
			catch (global::System.Xml.XPath.XPathException e)
			{
				throw new XPathExpressionException(e.Message);
			}
			return new XPathExpression(expression);
		}
	}
}
