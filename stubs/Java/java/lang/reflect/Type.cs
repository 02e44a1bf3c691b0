// Stand-in for the Java class library: java.lang.reflect.Type, the common interface of Java types
// (Gson's type tokens hand one to fromJson).
namespace java.lang.reflect
{
	public partial interface Type
	{
	}
}
