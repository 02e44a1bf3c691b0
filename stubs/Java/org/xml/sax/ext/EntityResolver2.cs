// Stand-in for the Java class library (SAX): org.xml.sax.ext.EntityResolver2, the entity lookup that is
// also told the entity name and base URI.
namespace org.xml.sax.ext
{
	public partial interface EntityResolver2 : EntityResolver
	{
		InputSource getExternalSubset(string name, string baseURI);

		InputSource resolveEntity(string name, string publicId, string baseURI, string systemId);
	}
}
