// Stand-in for the Java class library: java.lang.StackTraceElement, one frame of a .NET stack trace.
namespace java.lang
{
	public sealed partial class StackTraceElement : Object
	{
		private readonly string declaringClass, methodName, fileName;
		private readonly int lineNumber;

		internal StackTraceElement(global::System.Diagnostics.StackFrame frame)
		{
			global::System.Reflection.MethodBase method = frame.GetMethod();
			declaringClass = method == null || method.DeclaringType == null ? "" : method.DeclaringType.FullName;
			methodName = method == null ? "" : method.Name;
			fileName = frame.GetFileName();
			lineNumber = frame.GetFileLineNumber();
		}

		public override string toString()
		{
			return declaringClass + "." + methodName + "(" + (fileName == null ? "Unknown Source" : global::System.IO.Path.GetFileName(fileName) + ":" + lineNumber) + ")";
		}
	}
}
