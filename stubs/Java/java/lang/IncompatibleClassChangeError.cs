// Stand-in for the Java class library: java.lang.IncompatibleClassChangeError (part 006's late binding throws it).
namespace java.lang
{
	public partial class IncompatibleClassChangeError : LinkageError
	{
		public IncompatibleClassChangeError(string message) : base(message)
		{
		}
	}
}
