// Stand-in for the Java class library (JAXP): javax.xml.transform.SourceLocator, where an error happened.
namespace javax.xml.transform
{
	public partial interface SourceLocator
	{
		string getPublicId();

		string getSystemId();

		int getLineNumber();

		int getColumnNumber();
	}
}
