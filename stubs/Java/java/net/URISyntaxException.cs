// Stand-in for the Java class library: java.net.URISyntaxException.
namespace java.net
{
	public partial class URISyntaxException : java.lang.Exception
	{
		public URISyntaxException(string input, string reason) : base(reason + ": " + input)
		{
		}
	}
}
