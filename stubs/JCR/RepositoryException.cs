// Stand-in for the JCR 2.0 API (javax.jcr.RepositoryException), the checked exception of repository calls.
namespace javax.jcr
{
	public class RepositoryException : java.lang.Exception
	{
		public RepositoryException()
		{
		}

		public RepositoryException(string message) : base(message)
		{
		}

		public RepositoryException(string message, global::System.Exception rootCause) : base(message, rootCause)
		{
		}
	}
}
