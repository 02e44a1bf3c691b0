// Stand-in for the Java class library (SAX): org.xml.sax.ext.LexicalHandler, the DTD, entity, CDATA and
// comment events.
namespace org.xml.sax.ext
{
	public partial interface LexicalHandler
	{
		void startDTD(string name, string publicId, string systemId);

		void endDTD();

		void startEntity(string name);

		void endEntity(string name);

		void startCDATA();

		void endCDATA();

		void comment(char[] ch, int start, int length);
	}
}
