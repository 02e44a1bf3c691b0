// Stand-in for the Java class library (JAXP): javax.xml.transform.stream.StreamSource, a document named by
// its system id (a URL).
namespace javax.xml.transform.stream
{
	public partial class StreamSource : java.lang.Object, Source
	{
		private readonly string systemId;

		public StreamSource(string systemId)
		{
			this.systemId = systemId;
		}

		public virtual string getSystemId()
		{
			return systemId;
		}
	}
}
