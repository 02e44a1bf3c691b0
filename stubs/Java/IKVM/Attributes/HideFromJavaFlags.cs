// Stand-in for the IKVM runtime: IKVM.Attributes.HideFromJavaFlags, what a member is hidden from.
namespace IKVM.Attributes
{
	[global::System.Flags]
	public enum HideFromJavaFlags
	{
		Reflection = 1,
		StackTrace = 2,
		StackWalk = 4,
	}
}
