// Stand-in for the Java class library: java.io.Reader, the base of the character readers.
namespace java.io
{
	public abstract partial class Reader : java.lang.Object
	{
		// Java's contract: -1 at the end of the input, else at least one character.
		public abstract int read(char[] cbuf, int off, int len);

		public virtual int read()
		{
			char[] c = new char[1];
			return read(c, 0, 1) < 0 ? -1 : c[0];
		}

		public virtual void close()
		{
		}
	}
}
