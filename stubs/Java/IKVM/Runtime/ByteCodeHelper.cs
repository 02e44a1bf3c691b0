// Stand-in for the IKVM runtime: IKVM.Runtime.ByteCodeHelper, the helpers that converted Java code
// calls. MapException gives a caught .NET exception as the Java exception the code catches.
namespace IKVM.Runtime
{
	public static partial class ByteCodeHelper
	{
		[global::System.Flags]
		public enum MapFlags
		{
			None = 0,
			NoRemapping = 1,
			Unused = 2,
		}

		public static T MapException<T>(global::System.Exception x, MapFlags mode) where T : global::System.Exception
		{
			if (x is T t)
			{
				return t;
			}
			return (mode & MapFlags.NoRemapping) == 0 ? Map(x) as T : null;
		}

		private static global::System.Exception Map(global::System.Exception x)
		{
			switch (x)
			{
				case global::System.NullReferenceException _:
					return new java.lang.NullPointerException();
				case global::System.IO.FileNotFoundException _:
				case global::System.IO.DirectoryNotFoundException _:
					return new java.io.FileNotFoundException(x.Message);
				case global::System.IO.IOException _:
					return new java.io.IOException(x.Message, x);
				case global::System.InvalidCastException _:
					return new java.lang.ClassCastException(x.Message);
				case global::System.IndexOutOfRangeException _:
					return new java.lang.ArrayIndexOutOfBoundsException(x.Message);
				case global::System.ArgumentOutOfRangeException _:
					return new java.lang.IndexOutOfBoundsException(x.Message);
				case global::System.ArgumentException _:
					return new java.lang.IllegalArgumentException(x.Message);
				case global::System.DivideByZeroException _:
					return new java.lang.ArithmeticException("/ by zero");
				case global::System.Threading.ThreadInterruptedException _:
					return new java.lang.InterruptedException(x.Message);
				case global::System.NotSupportedException _:
					return new java.lang.UnsupportedOperationException(x.Message);
				default:
					// Unmapped exceptions give null here, while IKVM lets any .NET exception be
					// caught as java.lang.Throwable.
					return null;
			}
		}
	}
}
