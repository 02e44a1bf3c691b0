// Stand-in for the Java class library: java.lang.StringBuffer over System.Text.StringBuilder.
namespace java.lang
{
	public sealed partial class StringBuffer : Object
	{
		/// <summary>
		/// No method here is synchronized, unlike Java's StringBuffer.
		/// </summary>
		private readonly global::System.Text.StringBuilder sb;

		public StringBuffer()
		{
			sb = new global::System.Text.StringBuilder();
		}

		public StringBuffer(int capacity)
		{
			sb = new global::System.Text.StringBuilder(capacity);
		}

		public StringBuffer append(string str)
		{
			sb.Append(str ?? "null");
			return this;
		}

		public StringBuffer append(char c)
		{
			sb.Append(c);
			return this;
		}

		public int length()
		{
			return sb.Length;
		}

		public override string toString()
		{
			return sb.ToString();
		}
	}
}
