// Stand-in for the Java class library: java.lang.InternalError.
namespace java.lang
{
	public partial class InternalError : VirtualMachineError
	{
		public InternalError()
		{
		}

		public InternalError(string message) : base(message)
		{
		}
	}
}
