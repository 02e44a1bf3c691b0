// Stand-in for the IKVM runtime: ikvm.internal.ClassLiteral<T>, the Java class literal T.class.
namespace ikvm.@internal
{
	public static partial class ClassLiteral<T>
	{
		public static java.lang.Class Value
		{
			get { return java.lang.Class.of(typeof(T)); }
		}
	}
}
