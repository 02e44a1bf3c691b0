// Stand-in for the Java class library: javax.xml.xpath.XPathConstants, the return types callers name.
namespace javax.xml.xpath
{
	public partial class XPathConstants : java.lang.Object
	{
		public static readonly javax.xml.@namespace.QName NODESET = new javax.xml.@namespace.QName("http://www.w3.org/1999/XSL/Transform", "NODESET");
	}
}
