// Stand-in for the IKVM runtime: IKVM.Attributes.InnerClassAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class InnerClassAttribute : global::System.Attribute
	{
		public InnerClassAttribute(string innerClassName, Modifiers modifiers)
		{
		}
	}
}
