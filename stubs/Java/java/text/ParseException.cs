// Stand-in for the Java class library: java.text.ParseException.
namespace java.text
{
	public partial class ParseException : java.lang.Exception
	{
		private readonly int errorOffset;

		public ParseException(string s, int errorOffset) : base(s)
		{
			this.errorOffset = errorOffset;
		}

		public int getErrorOffset()
		{
			return errorOffset;
		}
	}
}
