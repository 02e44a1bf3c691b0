// Stand-in for the Java class library: java.nio.channels.FileChannel, the channel of a
// FileInputStream, mapping the file's bytes into a buffer.
namespace java.nio.channels
{
	public partial class FileChannel : java.lang.Object
	{
		private readonly global::System.IO.FileStream stream;

		internal FileChannel(global::System.IO.FileStream stream)
		{
			this.stream = stream;
		}

		public virtual long size()
		{
			return stream.Length;
		}

		// Here the region is read into memory: the parts only map files read-only.
		public virtual MappedByteBuffer map(MapMode mode, long position, long size)
		{
			byte[] bytes = new byte[size];
			long saved = stream.Position;
			stream.Position = position;
			for (int off = 0, n; off < bytes.Length && (n = stream.Read(bytes, off, bytes.Length - off)) > 0; off += n)
			{
			}
			stream.Position = saved;
			return new MappedByteBuffer(bytes);
		}

		public partial class MapMode : java.lang.Object
		{
			public static readonly MapMode READ_ONLY = new MapMode();

			private MapMode()
			{
			}
		}
	}
}
