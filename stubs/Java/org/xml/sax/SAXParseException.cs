// Stand-in for the Java class library (SAX): org.xml.sax.SAXParseException, a failure at a place in a document.
namespace org.xml.sax
{
	public partial class SAXParseException : SAXException
	{
		private readonly string publicId;
		private readonly string systemId;
		private readonly int lineNumber;
		private readonly int columnNumber;

		public SAXParseException(string message, Locator locator) : this(message, locator?.getPublicId(), locator?.getSystemId(), locator == null ? -1 : locator.getLineNumber(), locator == null ? -1 : locator.getColumnNumber())
		{
		}

		public SAXParseException(string message, string publicId, string systemId, int lineNumber, int columnNumber) : base(message)
		{
			this.publicId = publicId;
			this.systemId = systemId;
			this.lineNumber = lineNumber;
			this.columnNumber = columnNumber;
		}

		public virtual string getPublicId()
		{
			return publicId;
		}

		public virtual string getSystemId()
		{
			return systemId;
		}

		public virtual int getLineNumber()
		{
			return lineNumber;
		}

		public virtual int getColumnNumber()
		{
			return columnNumber;
		}
	}
}
