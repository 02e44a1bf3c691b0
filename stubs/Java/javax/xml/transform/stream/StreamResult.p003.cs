// Stand-in for the Java class library (JAXP): javax.xml.transform.stream.StreamResult written to a
// java.io.File, as part 003 uses it; the text is written to the file as UTF-8 on each flush.
namespace javax.xml.transform.stream
{
	public partial class StreamResult
	{
		public StreamResult(java.io.File f) : this(new FileTarget(f.getPath()))
		{
		}

		private sealed class FileTarget : java.io.Writer
		{
			private readonly string path;

			private readonly global::System.Text.StringBuilder text = new global::System.Text.StringBuilder();

			internal FileTarget(string path)
			{
				this.path = path;
			}

			public override void write(string str)
			{
				text.Append(str);
			}

			public override void flush()
			{
				try
				{
					global::System.IO.File.WriteAllText(path, text.ToString(), new global::System.Text.UTF8Encoding(false));
				}
				catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException)
				{
					throw new java.io.FileNotFoundException(path + " (" + e.Message + ")");
				}
			}
		}
	}
}
