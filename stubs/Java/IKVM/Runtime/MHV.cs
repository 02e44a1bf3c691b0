// Stand-in for the IKVM runtime: the method handle delegate shapes for members returning void
// (receiver, if any, first).
namespace IKVM.Runtime
{
	public delegate void MHV<T1>(T1 p1);
	public delegate void MHV<T1, T2>(T1 p1, T2 p2);
	public delegate void MHV<T1, T2, T3>(T1 p1, T2 p2, T3 p3);
}
