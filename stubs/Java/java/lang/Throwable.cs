// Stand-in for the Java class library: java.lang.Throwable, the root of the Java exceptions,
// deriving from System.Exception; the static instancehelper_* members serve any .NET exception.
namespace java.lang
{
	public partial class Throwable : global::System.Exception
	{
		private readonly string message;

		public Throwable() : base()
		{
		}

		public Throwable(string message) : base(message)
		{
			this.message = message;
		}

		public Throwable(string message, global::System.Exception cause) : base(message, cause)
		{
			this.message = message;
		}

		public Throwable(global::System.Exception cause) : this(cause == null ? null : cause is Throwable ? cause.ToString() : cause.GetType().FullName + ": " + cause.Message, cause)
		{
		}

		public virtual string getMessage()
		{
			return message;
		}

		public virtual string getLocalizedMessage()
		{
			return getMessage();
		}

		public virtual string toString()
		{
			string msg = getLocalizedMessage();
			return GetType().FullName + (msg == null ? "" : ": " + msg);
		}

		public override string ToString()
		{
			return toString();
		}

		private static string StackText(global::System.Exception ex)
		{
			// Frames come in the .NET stack trace format, not Java's "at" lines, and shared frames
			// are not folded into "... n more".
			string text = ex is Throwable t ? t.toString() + global::System.Environment.NewLine + ex.StackTrace : ex.ToString();
			return ex.InnerException == null ? text : text + global::System.Environment.NewLine + "Caused by: " + StackText(ex.InnerException);
		}

		public static string instancehelper_getMessage(global::System.Exception ex)
		{
			return ex is Throwable t ? t.getMessage() : ex.Message;
		}

		/// <summary>Prints the stack trace to the standard error stream, as Java does.</summary>
		public static void instancehelper_printStackTrace(global::System.Exception ex)
		{
			global::System.Console.Error.WriteLine(StackText(ex));
		}

		public static void instancehelper_printStackTrace(global::System.Exception ex, java.io.PrintWriter s)
		{
			s.println(StackText(ex));
		}

		protected Throwable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
