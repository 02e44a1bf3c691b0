// Stand-in for the Java class library: java.io.BufferedWriter, collecting text until it is flushed
// or closed.
namespace java.io
{
	public partial class BufferedWriter : Writer
	{
		private readonly Writer @out;
		private readonly global::System.Text.StringBuilder buffer = new global::System.Text.StringBuilder();
		private bool closed;

		public BufferedWriter(Writer @out)
		{
			this.@out = @out;
		}

		public override void write(string str)
		{
			if (closed)
			{
				throw new IOException("Stream closed");
			}
			buffer.Append(str);
		}

		public override void flush()
		{
			@out.write(buffer.ToString());
			buffer.Clear();
			@out.flush();
		}

		public override void close()
		{
			if (!closed)
			{
				flush();
				closed = true;
				@out.close();
			}
		}
	}
}
