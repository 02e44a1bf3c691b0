// Stand-in for the Java class library (JAXP): javax.xml.transform.TransformerFactoryConfigurationError,
// a factory class that cannot be had.
namespace javax.xml.transform
{
	public partial class TransformerFactoryConfigurationError : java.lang.Error
	{
		public TransformerFactoryConfigurationError(string message) : base(message)
		{
		}
	}
}
