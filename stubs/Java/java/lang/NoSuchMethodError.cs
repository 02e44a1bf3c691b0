// Stand-in for the Java class library: java.lang.NoSuchMethodError (part 006's late binding throws it).
namespace java.lang
{
	public partial class NoSuchMethodError : IncompatibleClassChangeError
	{
		public NoSuchMethodError(string message) : base(message)
		{
		}
	}
}
