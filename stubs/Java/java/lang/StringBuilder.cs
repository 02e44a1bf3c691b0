// Stand-in for the Java class library: java.lang.StringBuilder over System.Text.StringBuilder.
namespace java.lang
{
	public sealed partial class StringBuilder : Object
	{
		private readonly global::System.Text.StringBuilder sb;

		public StringBuilder()
		{
			sb = new global::System.Text.StringBuilder();
		}

		public StringBuilder(int capacity)
		{
			sb = new global::System.Text.StringBuilder(capacity);
		}

		public StringBuilder(string str)
		{
			// A null str gives an empty builder, where Java throws NullPointerException.
			sb = new global::System.Text.StringBuilder(str);
		}

		public StringBuilder append(string str)
		{
			sb.Append(str ?? "null");
			return this;
		}

		public StringBuilder append(object obj)
		{
			sb.Append(String.valueOf(obj));
			return this;
		}

		public StringBuilder append(char c)
		{
			sb.Append(c);
			return this;
		}

		public StringBuilder append(int i)
		{
			sb.Append(i);
			return this;
		}

		public StringBuilder append(long l)
		{
			sb.Append(l);
			return this;
		}

		public StringBuilder append(bool b)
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

		public StringBuilder deleteCharAt(int index)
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
