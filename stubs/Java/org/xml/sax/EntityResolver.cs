// Stand-in for the Java class library (SAX): org.xml.sax.EntityResolver, the lookup of external entities.
namespace org.xml.sax
{
	public partial interface EntityResolver
	{
		InputSource resolveEntity(string publicId, string systemId);
	}
}
