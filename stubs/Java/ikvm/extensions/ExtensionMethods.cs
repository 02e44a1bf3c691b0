// Stand-in for the IKVM runtime: ikvm.extensions.ExtensionMethods, Java's String and Throwable
// members called on .NET strings and exceptions, handed to the java.lang instancehelper_* members.
namespace ikvm.extensions
{
	public static partial class ExtensionMethods
	{
		public static bool isEmpty(this string s)
		{
			return java.lang.String.instancehelper_isEmpty(s);
		}

		public static string[] split(this string s, string regex)
		{
			return java.lang.String.instancehelper_split(s, regex);
		}

		public static string substring(this string s, int begin, int end)
		{
			return java.lang.String.instancehelper_substring(s, begin, end);
		}

		public static int lastIndexOf(this string s, string str)
		{
			return java.lang.String.instancehelper_lastIndexOf(s, str);
		}

		public static bool equals(this string s, object obj)
		{
			return java.lang.String.instancehelper_equals(s, obj);
		}

		public static string replace(this string s, char oldChar, char newChar)
		{
			return java.lang.String.instancehelper_replace(s, oldChar, newChar);
		}

		public static string getMessage(this global::System.Exception e)
		{
			return java.lang.Throwable.instancehelper_getMessage(e);
		}
	}
}
