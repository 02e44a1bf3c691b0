// Stand-in for the Java class library: java.lang.Number, the base of the boxed numbers.
namespace java.lang
{
	public abstract partial class Number : Object
	{
		public abstract int intValue();

		public abstract long longValue();
	}
}
