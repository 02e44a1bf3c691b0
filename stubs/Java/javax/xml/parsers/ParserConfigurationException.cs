// Stand-in for the Java class library (JAXP): javax.xml.parsers.ParserConfigurationException.
namespace javax.xml.parsers
{
	public partial class ParserConfigurationException : java.lang.Exception
	{
		public ParserConfigurationException()
		{
		}

		public ParserConfigurationException(string message) : base(message)
		{
		}
	}
}
