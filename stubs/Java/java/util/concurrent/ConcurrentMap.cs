// Stand-in for the Java class library: java.util.concurrent.ConcurrentMap.
namespace java.util.concurrent
{
	public partial interface ConcurrentMap : java.util.Map
	{
		object putIfAbsent(object key, object value);
	}
}
