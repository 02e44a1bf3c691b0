// Stand-in for the Java class library (SAX): org.xml.sax.InputSource, the document a parser reads,
// named by its system id (a URL) or given as a character stream.
namespace org.xml.sax
{
	public partial class InputSource : java.lang.Object
	{
		private string systemId;
		private java.io.Reader characterStream;

		public InputSource()
		{
		}

		public InputSource(string systemId)
		{
			this.systemId = systemId;
		}

		public InputSource(java.io.Reader characterStream)
		{
			this.characterStream = characterStream;
		}

		public virtual java.io.Reader getCharacterStream()
		{
			return characterStream;
		}

		public virtual string getSystemId()
		{
			return systemId;
		}

		public virtual void setSystemId(string systemId)
		{
			this.systemId = systemId;
		}
	}
}
