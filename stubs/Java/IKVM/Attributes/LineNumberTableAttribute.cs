// Stand-in for the IKVM runtime: IKVM.Attributes.LineNumberTableAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class LineNumberTableAttribute : global::System.Attribute
	{
		public LineNumberTableAttribute(ushort lineNumber)
		{
		}

		public LineNumberTableAttribute(byte[] table)
		{
		}
	}
}
