// Stand-in for the Java class library: java.nio.CharBuffer, here a holder of decoded text.
namespace java.nio
{
	public partial class CharBuffer : java.lang.Object
	{
		private readonly string text;

		internal CharBuffer(string text)
		{
			this.text = text;
		}

		public override string toString()
		{
			return text;
		}
	}
}
