// Stand-in for the IKVM runtime: IKVM.Attributes.ThrowsAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class ThrowsAttribute : global::System.Attribute
	{
		public ThrowsAttribute(params string[] classes)
		{
		}
	}
}
