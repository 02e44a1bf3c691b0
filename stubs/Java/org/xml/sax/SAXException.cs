// Stand-in for the Java class library (SAX): org.xml.sax.SAXException, a parse or handler failure that
// may wrap another exception.
namespace org.xml.sax
{
	public partial class SAXException : java.lang.Exception
	{
		private readonly global::System.Exception exception;

		public SAXException()
		{
		}

		public SAXException(string message) : base(message)
		{
		}

		public SAXException(global::System.Exception e) : base(null, e)
		{
			exception = e;
		}

		public SAXException(string message, global::System.Exception e) : base(message, e)
		{
			exception = e;
		}

		public override string getMessage()
		{
			string message = base.getMessage();
			return message == null && exception != null ? java.lang.Throwable.instancehelper_getMessage(exception) : message;
		}

		public virtual global::System.Exception getException()
		{
			return exception;
		}
	}
}
