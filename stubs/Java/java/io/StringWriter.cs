// Stand-in for the Java class library: java.io.StringWriter, collecting text in memory.
namespace java.io
{
	public partial class StringWriter : Writer
	{
		private readonly global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();

		public override void write(string str)
		{
			sb.Append(str);
		}

		public override string toString()
		{
			return sb.ToString();
		}
	}
}
