// Stand-in for the Java class library: java.lang.StringBuffer over System.Text.StringBuilder.
namespace java.lang
{
	public sealed partial class StringBuffer : Object
	{
		private readonly global::System.Text.StringBuilder sb;

		public StringBuffer()
		{
			sb = new global::System.Text.StringBuilder();
		}

		public StringBuffer(int capacity)
		{
			sb = new global::System.Text.StringBuilder(capacity);
		}

		public StringBuffer(string str)
		{
			sb = new global::System.Text.StringBuilder(str);
		}

		public StringBuffer append(string str)
		{
			sb.Append(str ?? "null");
			return this;
		}

		public StringBuffer append(object obj)
		{
			sb.Append(String.valueOf(obj));
			return this;
		}

		public StringBuffer append(char c)
		{
			sb.Append(c);
			return this;
		}

		public StringBuffer append(int i)
		{
			sb.Append(i);
			return this;
		}

		public StringBuffer append(long l)
		{
			sb.Append(l);
			return this;
		}

		public StringBuffer append(bool b)
		{
			sb.Append(b ? "true" : "false");
			return this;
		}

		public int length()
		{
			return sb.Length;
		}

		public int lastIndexOf(string str)
		{
			return sb.ToString().LastIndexOf(str, global::System.StringComparison.Ordinal);
		}

		public StringBuffer deleteCharAt(int index)
		{
			if (index < 0 || index >= sb.Length)
			{
				throw new StringIndexOutOfBoundsException("index " + index + ", length " + sb.Length);
			}
			sb.Remove(index, 1);
			return this;
		}

		public override string toString()
		{
			return sb.ToString();
		}
	}
}
