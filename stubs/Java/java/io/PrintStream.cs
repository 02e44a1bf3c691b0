// Stand-in for the Java class library: java.io.PrintStream, here the standard output of
// java.lang.System, writing to the .NET console writer current at each call.
namespace java.io
{
	public partial class PrintStream : java.lang.Object
	{
		private readonly global::System.Func<global::System.IO.TextWriter> writer;

		internal PrintStream(global::System.Func<global::System.IO.TextWriter> writer)
		{
			this.writer = writer;
		}

		public virtual void println(string s)
		{
			writer().WriteLine(s ?? "null");
		}

		public virtual void println(object obj)
		{
			writer().WriteLine(java.lang.String.valueOf(obj));
		}
	}
}
