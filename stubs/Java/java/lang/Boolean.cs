// Stand-in for the Java class library: java.lang.Boolean, a boxed Java boolean.
namespace java.lang
{
	public sealed partial class Boolean : Object
	{
		public static readonly Boolean TRUE = new Boolean(true);
		public static readonly Boolean FALSE = new Boolean(false);

		private readonly bool value;

		public Boolean(bool value)
		{
			this.value = value;
		}

		public static Boolean valueOf(bool b)
		{
			return b ? TRUE : FALSE;
		}

		public bool booleanValue()
		{
			return value;
		}

		public override bool equals(object obj)
		{
			return obj is Boolean b && b.value == value;
		}

		public override int hashCode()
		{
			return value ? 1231 : 1237;
		}

		public override string toString()
		{
			return value ? "true" : "false";
		}
	}
}
