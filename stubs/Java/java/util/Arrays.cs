// Stand-in for the Java class library: java.util.Arrays (the members that the parts call).
namespace java.util
{
	public static partial class Arrays
	{
		public static List asList(params object[] a)
		{
			ArrayList list = new ArrayList();
			list.items.AddRange(a);
			return list;
		}

		public static string toString(object[] a)
		{
			return a == null ? "null" : "[" + string.Join(", ", global::System.Array.ConvertAll(a, java.lang.String.valueOf)) + "]";
		}
	}
}
