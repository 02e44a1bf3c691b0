// Stand-in for the IKVM runtime: IKVM.Attributes.HideFromJavaAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class HideFromJavaAttribute : global::System.Attribute
	{
		public HideFromJavaAttribute()
		{
		}

		public HideFromJavaAttribute(HideFromJavaFlags flags)
		{
		}
	}
}
