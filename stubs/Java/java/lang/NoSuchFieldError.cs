// Stand-in for the Java class library: java.lang.NoSuchFieldError (part 006's late binding throws it).
namespace java.lang
{
	public partial class NoSuchFieldError : IncompatibleClassChangeError
	{
		public NoSuchFieldError(string message) : base(message)
		{
		}
	}
}
