// Stand-in for the Java class library (SAX): org.xml.sax.ext.DefaultHandler2, DefaultHandler plus no-op
// lexical events and the EntityResolver2 lookup.
namespace org.xml.sax.ext
{
	public partial class DefaultHandler2 : helpers.DefaultHandler, LexicalHandler, EntityResolver2
	{
		public virtual void startDTD(string name, string publicId, string systemId)
		{
		}

		public virtual void endDTD()
		{
		}

		public virtual void startEntity(string name)
		{
		}

		public virtual void endEntity(string name)
		{
		}

		public virtual void startCDATA()
		{
		}

		public virtual void endCDATA()
		{
		}

		public virtual void comment(char[] ch, int start, int length)
		{
		}

		public virtual InputSource getExternalSubset(string name, string baseURI)
		{
			return null;
		}

		public virtual InputSource resolveEntity(string name, string publicId, string baseURI, string systemId)
		{
			return null;
		}

		public override InputSource resolveEntity(string publicId, string systemId)
		{
			return resolveEntity(null, publicId, null, systemId);
		}
	}
}
