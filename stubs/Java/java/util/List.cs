// Stand-in for the Java class library: java.util.List.
namespace java.util
{
	public partial interface List : Collection
	{
		object get(int index);

		object set(int index, object element);

		// Without it a boxed index would go to Collection.remove(Object) and remove nothing.
		object remove(int index);
	}
}
