// Stand-in for the Java class library: java.util.List.remove(int), which part 003 calls on List-typed
// token lists (without it a boxed index would go to Collection.remove(Object) and remove nothing).
namespace java.util
{
	public partial interface List
	{
		object remove(int index);
	}
}
