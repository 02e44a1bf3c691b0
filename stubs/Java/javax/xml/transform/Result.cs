// Stand-in for the Java class library (JAXP): javax.xml.transform.Result, an output of a transformation.
namespace javax.xml.transform
{
	public partial interface Result
	{
	}
}
