// Stand-in for the Java class library: java.lang.LinkageError.
namespace java.lang
{
	public partial class LinkageError : Error
	{
		public LinkageError()
		{
		}

		public LinkageError(string message) : base(message)
		{
		}
	}
}
