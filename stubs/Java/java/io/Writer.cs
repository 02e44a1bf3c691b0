// Stand-in for the Java class library: java.io.Writer, the base of the character writers.
namespace java.io
{
	public abstract partial class Writer : java.lang.Object
	{
		public abstract void write(string str);

		public virtual void flush()
		{
		}

		public virtual void close()
		{
		}
	}
}
