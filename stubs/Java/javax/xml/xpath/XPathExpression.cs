// Stand-in for the Java class library: javax.xml.xpath.XPathExpression, evaluated on a DOM node by
// System.Xml's SelectNodes.
namespace javax.xml.xpath
{
	public partial class XPathExpression : java.lang.Object
	{
		private readonly string expression;

		internal XPathExpression(string expression)
		{
			this.expression = expression;
		}

		public virtual object evaluate(object item, javax.xml.@namespace.QName returnType)
		{
			// Java also returns STRING, NUMBER, BOOLEAN and NODE; this stub takes only NODESET.
			if (returnType != XPathConstants.NODESET)
			{
				throw new java.lang.IllegalArgumentException("unsupported return type " + returnType);
			}
			global::System.Xml.XmlNode node = org.w3c.dom.DomNode.Unwrap((org.w3c.dom.Node)item);
			try
			{
				return new org.w3c.dom.DomNodeList(node.SelectNodes(expression));
			}
			catch (global::System.Xml.XPath.XPathException e)
			{
				throw new XPathExpressionException(e.Message);
			}
		}
	}
}
