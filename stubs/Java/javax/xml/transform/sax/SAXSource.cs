// Stand-in for the Java class library (JAXP): javax.xml.transform.sax.SAXSource, a document read through
// the given XMLReader.
namespace javax.xml.transform.sax
{
	public partial class SAXSource : java.lang.Object, Source
	{
		private readonly org.xml.sax.XMLReader reader;
		private readonly org.xml.sax.InputSource inputSource;

		public SAXSource(org.xml.sax.XMLReader reader, org.xml.sax.InputSource inputSource)
		{
			this.reader = reader;
			this.inputSource = inputSource;
		}

		public virtual org.xml.sax.XMLReader getXMLReader()
		{
			return reader;
		}

		public virtual org.xml.sax.InputSource getInputSource()
		{
			return inputSource;
		}

		public virtual string getSystemId()
		{
			return inputSource?.getSystemId();
		}
	}
}
