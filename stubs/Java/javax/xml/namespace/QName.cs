// Stand-in for the Java class library: javax.xml.namespace.QName, as part 003's XPath return type
// constant uses it.
namespace javax.xml.@namespace
{
	public partial class QName : java.lang.Object
	{
		private readonly string namespaceURI;

		private readonly string localPart;

		public QName(string namespaceURI, string localPart)
		{
			this.namespaceURI = namespaceURI;
			this.localPart = localPart;
		}

		public override string toString()
		{
			return "{" + namespaceURI + "}" + localPart;
		}
	}
}
