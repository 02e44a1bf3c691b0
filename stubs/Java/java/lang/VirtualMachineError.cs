// Stand-in for the Java class library: java.lang.VirtualMachineError.
namespace java.lang
{
	public partial class VirtualMachineError : Error
	{
		public VirtualMachineError()
		{
		}

		public VirtualMachineError(string message) : base(message)
		{
		}
	}
}
