// Stand-in for the IKVM runtime: IKVM.Attributes.ImplementsAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class ImplementsAttribute : global::System.Attribute
	{
		public ImplementsAttribute(string[] interfaces)
		{
		}
	}
}
