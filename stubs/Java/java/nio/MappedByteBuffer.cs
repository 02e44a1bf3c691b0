// Stand-in for the Java class library: java.nio.MappedByteBuffer, the bytes of a mapped file region.
namespace java.nio
{
	public partial class MappedByteBuffer : ByteBuffer
	{
		internal MappedByteBuffer(byte[] bytes) : base(bytes)
		{
		}
	}
}
