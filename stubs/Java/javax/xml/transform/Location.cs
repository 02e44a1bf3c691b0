// Stand-in for the Java class library (JAXP): the SourceLocator the stand-in transformer gives its errors.
namespace javax.xml.transform
{
	internal sealed class Location : java.lang.Object, SourceLocator
	{
		private readonly string systemId;
		private readonly int lineNumber;
		private readonly int columnNumber;

		internal Location(string systemId, int lineNumber, int columnNumber)
		{
			this.systemId = systemId;
			this.lineNumber = lineNumber;
			this.columnNumber = columnNumber;
		}

		public string getPublicId()
		{
			return null;
		}

		public string getSystemId()
		{
			return systemId;
		}

		public int getLineNumber()
		{
			return lineNumber;
		}

		public int getColumnNumber()
		{
			return columnNumber;
		}
	}
}
