// Stand-in for the Java class library: java.io.FileOutputStream over a .NET FileStream. A file that
// cannot be opened gives java.io.FileNotFoundException, as in Java.
namespace java.io
{
	public partial class FileOutputStream : OutputStream
	{
		private readonly global::System.IO.FileStream stream;

		public FileOutputStream(string name) : this(name, false)
		{
		}

		public FileOutputStream(File file) : this(file.getPath(), false)
		{
		}

		public FileOutputStream(string name, bool append)
		{
			try
			{
				stream = new global::System.IO.FileStream(name, append ? global::System.IO.FileMode.Append : global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write, global::System.IO.FileShare.ReadWrite);
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException || e is global::System.ArgumentException)
			{
				// A null name gives FileNotFoundException here; Java throws NullPointerException.
				throw new FileNotFoundException(name + " (" + e.Message + ")");
			}
		}

		public override void write(int b)
		{
			stream.WriteByte((byte)b);
		}

		public override void write(byte[] b, int off, int len)
		{
			stream.Write(b, off, len);
		}

		public override void flush()
		{
			stream.Flush();
		}

		public override void close()
		{
			stream.Dispose();
		}
	}
}
