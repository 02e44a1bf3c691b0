// Stand-in for the IKVM runtime: IKVM.Attributes.Modifiers, the Java access flags of a member.
namespace IKVM.Attributes
{
	[global::System.Flags]
	public enum Modifiers : ushort
	{
		Public = 0x0001,
		Private = 0x0002,
		Protected = 0x0004,
		Static = 0x0008,
		Final = 0x0010,
		Bridge = 0x0040,
		Synthetic = 0x1000,
	}
}
