// Stand-in for the Java class library: java.util.List's remove by index, which part 003 calls on a List
// (the token list of CQConnectorInterface.RemoveToken).
namespace java.util
{
	public partial interface List
	{
		object remove(int index);
	}
}
