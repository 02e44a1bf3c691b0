// Stand-in for the Java class library: java.util.Iterator.
namespace java.util
{
	public partial interface Iterator
	{
		bool hasNext();

		object next();

		void remove();
	}
}
