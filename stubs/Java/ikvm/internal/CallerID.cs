// Stand-in for the IKVM runtime: ikvm.internal.CallerID, the identity a converted class passes to the
// late-binding helpers so that names are resolved on its behalf.
namespace ikvm.@internal
{
	public abstract partial class CallerID
	{
	}
}
