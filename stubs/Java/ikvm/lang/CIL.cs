// Stand-in for the IKVM runtime: the ikvm.lang namespace, which the converted code imports.
// No member of it is called; the class only makes the namespace exist.
namespace ikvm.lang
{
	public static partial class CIL
	{
	}
}
