// Stand-in for the JCR API: javax.jcr.RepositoryException, the checked exception of repository calls.
namespace javax.jcr
{
	public partial class RepositoryException : java.lang.Exception
	{
		public RepositoryException(string message) : base(message)
		{
		}
	}
}
