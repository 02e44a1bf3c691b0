// Stand-in for the Java class library: java.lang.Runnable.
namespace java.lang
{
	public partial interface Runnable
	{
		void run();
	}
}
