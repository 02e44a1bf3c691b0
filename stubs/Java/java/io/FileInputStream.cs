// Stand-in for the Java class library: java.io.FileInputStream over a .NET FileStream. A file that
// cannot be opened gives java.io.FileNotFoundException, as in Java.
namespace java.io
{
	public partial class FileInputStream : InputStream
	{
		private readonly global::System.IO.FileStream stream;

		public FileInputStream(string name)
		{
			try
			{
				stream = new global::System.IO.FileStream(name, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read, global::System.IO.FileShare.ReadWrite);
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException || e is global::System.ArgumentException)
			{
				// A null name gives FileNotFoundException here; Java throws NullPointerException.
				throw new FileNotFoundException(name + " (" + e.Message + ")");
			}
		}

		public FileInputStream(File file) : this(file.getPath())
		{
		}

		public override int read()
		{
			return stream.ReadByte();
		}

		public override int read(byte[] b, int off, int len)
		{
			if (len == 0)
			{
				return 0;
			}
			int n = stream.Read(b, off, len);
			return n == 0 ? -1 : n;
		}

		public override int available()
		{
			return (int)global::System.Math.Min(int.MaxValue, stream.Length - stream.Position);
		}

		public virtual java.nio.channels.FileChannel getChannel()
		{
			return new java.nio.channels.FileChannel(stream);
		}

		public override void close()
		{
			stream.Dispose();
		}
	}
}
