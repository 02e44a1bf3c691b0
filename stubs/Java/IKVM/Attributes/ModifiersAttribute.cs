// Stand-in for the IKVM runtime: IKVM.Attributes.ModifiersAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class ModifiersAttribute : global::System.Attribute
	{
		public ModifiersAttribute(Modifiers modifiers)
		{
		}
	}
}
