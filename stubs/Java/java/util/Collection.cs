// Stand-in for the Java class library: java.util.Collection.
namespace java.util
{
	public partial interface Collection : java.lang.Iterable
	{
		int size();

		bool isEmpty();

		bool contains(object o);

		bool add(object o);

		bool remove(object o);

		bool addAll(Collection c);

		void clear();

		object[] toArray();

		object[] toArray(object[] a);
	}
}
