// Stand-in for the Java class library (JAXP): javax.xml.transform.TransformerException, a failure of a
// transformation, with the exception it wraps and where it happened when known.
namespace javax.xml.transform
{
	public partial class TransformerException : java.lang.Exception
	{
		private readonly global::System.Exception containedException;
		private readonly SourceLocator locator;

		public TransformerException(string message) : base(message)
		{
		}

		public TransformerException(global::System.Exception e) : base(e)
		{
			containedException = e;
		}

		public TransformerException(string message, global::System.Exception e) : base(message, e)
		{
			containedException = e;
		}

		public TransformerException(string message, SourceLocator locator) : base(message)
		{
			this.locator = locator;
		}

		public TransformerException(string message, SourceLocator locator, global::System.Exception e) : base(message, e)
		{
			this.locator = locator;
			containedException = e;
		}

		public virtual SourceLocator getLocator()
		{
			return locator;
		}

		public virtual global::System.Exception getException()
		{
			return containedException;
		}

		public virtual global::System.Exception getCause()
		{
			return containedException;
		}
	}
}
