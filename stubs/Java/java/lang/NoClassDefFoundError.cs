// Stand-in for the Java class library: java.lang.NoClassDefFoundError.
namespace java.lang
{
	public partial class NoClassDefFoundError : LinkageError
	{
		public NoClassDefFoundError()
		{
		}

		public NoClassDefFoundError(string message) : base(message)
		{
		}
	}
}
