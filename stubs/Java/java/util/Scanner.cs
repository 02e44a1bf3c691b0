// Stand-in for the Java class library: java.util.Scanner, splitting the text of a stream (read in
// the default charset) into tokens between matches of a delimiter pattern.
using System.Text.RegularExpressions;

namespace java.util
{
	public sealed partial class Scanner : java.lang.Object
	{
		private readonly java.io.InputStream source;
		private string text;
		private int position;
		private Regex delimiter = new Regex("\\s+");

		public Scanner(java.io.InputStream source)
		{
			this.source = source;
		}

		public Scanner useDelimiter(string pattern)
		{
			delimiter = regex.Pattern.compile(pattern).regex;
			return this;
		}

		private void SkipDelimiters()
		{
			// Reads the whole stream on first use; Java's Scanner reads only as much as the next
			// token needs.
			if (text == null)
			{
				java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
				byte[] buffer = new byte[8192];
				for (int n; (n = source.read(buffer, 0, buffer.Length)) > 0;)
				{
					bytes.write(buffer, 0, n);
				}
				text = java.lang.String.newhelper(bytes.toByteArray());
			}
			Match m = delimiter.Match(text, position);
			if (m.Success && m.Index == position)
			{
				position += m.Length;
			}
		}

		public bool hasNext()
		{
			SkipDelimiters();
			return position < text.Length;
		}

		public string next()
		{
			if (!hasNext())
			{
				throw new NoSuchElementException();
			}
			int end = text.Length;
			for (Match m = delimiter.Match(text, position); m.Success; m = m.NextMatch())
			{
				if (m.Length > 0 || m.Index > position)
				{
					end = m.Index;
					break;
				}
			}
			string token = text.Substring(position, end - position);
			position = end;
			return token;
		}
	}
}
