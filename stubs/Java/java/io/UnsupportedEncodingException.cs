// Stand-in for the Java class library: java.io.UnsupportedEncodingException.
namespace java.io
{
	public partial class UnsupportedEncodingException : IOException
	{
		public UnsupportedEncodingException(string message) : base(message)
		{
		}
	}
}
