// Stand-in for the IKVM runtime: IKVM.Attributes.SignatureAttribute, a plain marker attribute of converted Java code.
namespace IKVM.Attributes
{
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = true)]
	public sealed partial class SignatureAttribute : global::System.Attribute
	{
		public SignatureAttribute(string signature)
		{
		}
	}
}
