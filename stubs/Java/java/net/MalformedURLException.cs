// Stand-in for the Java class library: java.net.MalformedURLException.
namespace java.net
{
	public partial class MalformedURLException : java.io.IOException
	{
		public MalformedURLException(string message) : base(message)
		{
		}
	}
}
