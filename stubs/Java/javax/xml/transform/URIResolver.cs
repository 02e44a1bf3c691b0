// Stand-in for the Java class library (JAXP): javax.xml.transform.URIResolver, the lookup of xsl:include,
// xsl:import and document() targets; null leaves the href to the processor.
namespace javax.xml.transform
{
	public partial interface URIResolver
	{
		Source resolve(string href, string @base);
	}
}
