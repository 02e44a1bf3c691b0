// Stand-in for the Java class library: java.io.PrintWriter, printing text to another writer.
namespace java.io
{
	public partial class PrintWriter : Writer
	{
		private readonly Writer @out;

		public PrintWriter(Writer @out)
		{
			this.@out = @out;
		}

		public override void write(string str)
		{
			@out.write(str);
		}

		public virtual void println(string s)
		{
			write((s ?? "null") + global::System.Environment.NewLine);
		}

		public override void flush()
		{
			@out.flush();
		}

		public override void close()
		{
			@out.close();
		}
	}
}
