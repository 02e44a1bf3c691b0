// Stand-in for the Java class library (SAX): org.xml.sax.SAXNotSupportedException, a feature or property the
// parser does not support.
namespace org.xml.sax
{
	public partial class SAXNotSupportedException : SAXException
	{
		public SAXNotSupportedException(string message) : base(message)
		{
		}
	}
}
