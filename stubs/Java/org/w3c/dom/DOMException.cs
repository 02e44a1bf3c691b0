// Stand-in for the Java class library: org.w3c.dom.DOMException, thrown for a DOM operation
// System.Xml refuses.
namespace org.w3c.dom
{
	public partial class DOMException : java.lang.RuntimeException
	{
		public DOMException(short code, string message) : base(message)
		{
			this.code = code;
		}

		public short code;
	}
}
