// Stand-in for the Java class library (SAX): org.xml.sax.InputSource, the document a parser reads,
// named by its system id (a URL).
namespace org.xml.sax
{
	public partial class InputSource : java.lang.Object
	{
		private string systemId;

		public InputSource()
		{
		}

		public InputSource(string systemId)
		{
			this.systemId = systemId;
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
