// Stand-in for the Java class library: java.io.StringReader, reading the characters of a string.
namespace java.io
{
	public partial class StringReader : Reader
	{
		private readonly string str;
		private int next;

		public StringReader(string s)
		{
			str = s;
		}

		public override int read(char[] cbuf, int off, int len)
		{
			if (next >= str.Length)
			{
				return -1;
			}
			int n = global::System.Math.Min(len, str.Length - next);
			str.CopyTo(next, cbuf, off, n);
			next += n;
			return n;
		}
	}
}
