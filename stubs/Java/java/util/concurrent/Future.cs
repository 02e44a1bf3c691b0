// Stand-in for the Java class library: java.util.concurrent.Future.
namespace java.util.concurrent
{
	public partial interface Future
	{
		object get();

		bool isDone();
	}
}
