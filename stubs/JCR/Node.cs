// Stand-in for the JCR 2.0 API (javax.jcr.Node): the members part 003 calls on a repository node.
namespace javax.jcr
{
	public interface Node
	{
		/// <summary>Whether the node has the given primary or mixin type (or a subtype of it).</summary>
		bool isNodeType(string nodeTypeName);

		/// <summary>The parent node.</summary>
		Node getParent();
	}
}
