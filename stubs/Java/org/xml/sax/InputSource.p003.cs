// Stand-in for the Java class library (SAX): org.xml.sax.InputSource over a character stream, as
// part 003 reads XML held in a string.
namespace org.xml.sax
{
	public partial class InputSource
	{
		private java.io.Reader characterStream;

		public InputSource(java.io.Reader characterStream)
		{
			this.characterStream = characterStream;
		}

		public virtual java.io.Reader getCharacterStream()
		{
			return characterStream;
		}
	}
}
