// Stand-in for the Java class library: java.nio.ByteBuffer, here a holder of bytes.
namespace java.nio
{
	public abstract partial class ByteBuffer : java.lang.Object
	{
		internal readonly byte[] bytes;

		internal ByteBuffer(byte[] bytes)
		{
			this.bytes = bytes;
		}
	}
}
