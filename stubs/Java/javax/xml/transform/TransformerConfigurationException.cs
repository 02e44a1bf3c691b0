// Stand-in for the Java class library (JAXP): javax.xml.transform.TransformerConfigurationException, a
// stylesheet that cannot be made into a transformer.
namespace javax.xml.transform
{
	public partial class TransformerConfigurationException : TransformerException
	{
		public TransformerConfigurationException(string message) : base(message)
		{
		}

		public TransformerConfigurationException(global::System.Exception e) : base(e)
		{
		}

		public TransformerConfigurationException(string message, SourceLocator locator, global::System.Exception e) : base(message, locator, e)
		{
		}
	}
}
