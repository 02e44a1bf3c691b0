// Stand-in for the IKVM runtime: IKVM.Attributes.SourceFileAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class SourceFileAttribute : global::System.Attribute
	{
		public SourceFileAttribute(string file)
		{
		}
	}
}
