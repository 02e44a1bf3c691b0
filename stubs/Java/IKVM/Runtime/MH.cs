// Stand-in for the IKVM runtime: the method handle delegate shapes that DynamicBinderMemberLookup returns
// for members with a result (receiver, if any, first; the last type argument is the result).
namespace IKVM.Runtime
{
	public delegate TResult MH<TResult>();
	public delegate TResult MH<T1, TResult>(T1 p1);
	public delegate TResult MH<T1, T2, TResult>(T1 p1, T2 p2);
	public delegate TResult MH<T1, T2, T3, TResult>(T1 p1, T2 p2, T3 p3);
	public delegate TResult MH<T1, T2, T3, T4, TResult>(T1 p1, T2 p2, T3 p3, T4 p4);
	public delegate TResult MH<T1, T2, T3, T4, T5, TResult>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
	public delegate TResult MH<T1, T2, T3, T4, T5, T6, TResult>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);
}
