// Stand-in for the Java class library: java.util.concurrent.Callable.
namespace java.util.concurrent
{
	public partial interface Callable
	{
		object call();
	}
}
