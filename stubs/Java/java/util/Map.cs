// Stand-in for the Java class library: java.util.Map and Map.Entry.
namespace java.util
{
	public partial interface Map
	{
		int size();

		bool isEmpty();

		bool containsKey(object key);

		object get(object key);

		object put(object key, object value);

		object remove(object key);

		void clear();

		Set keySet();

		Collection values();

		Set entrySet();

		public partial interface Entry
		{
			object getKey();

			object getValue();

			object setValue(object value);
		}
	}
}
