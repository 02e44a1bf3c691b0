// Stand-in for the Java class library (SAX): org.xml.sax.SAXNotRecognizedException, a feature or property the
// parser does not know.
namespace org.xml.sax
{
	public partial class SAXNotRecognizedException : SAXException
	{
		public SAXNotRecognizedException(string message) : base(message)
		{
		}
	}
}
