// Stand-in for the DFS .NET SDK search service (Emc.Documentum.FS.Services.Search): a structured query runs
// against the in-memory repositories, after the context's identity for each repository signs in.
using System;
using System.Collections;
using Documentum.StandIn;
using Emc.Documentum.FS.DataModel.Core;
using Emc.Documentum.FS.DataModel.Core.Context;
using Emc.Documentum.FS.DataModel.Core.Query;
using Emc.Documentum.FS.Runtime;
using Emc.Documentum.FS.Runtime.Context;

namespace Emc.Documentum.FS.Services.Search
{
    public interface ISearchService
    {
        QueryResult Execute(StructuredQuery query, QueryExecution execution, OperationOptions options);
    }

    internal class SearchService : ISearchService
    {
        private readonly IServiceContext m_context;

        internal SearchService(IServiceContext context) { m_context = context; }

        public QueryResult Execute(StructuredQuery query, QueryExecution execution, OperationOptions options)
        {
            QueryResult result = new QueryResult();
            foreach (String repositoryName in query.Repositories)
            {
                Repository repository = Repositories.Find(repositoryName);
                if (repository == null)
                {
                    throw new ServiceException("Repository " + repositoryName + " is not known.");
                }
                repository.SignIn(FindIdentity(repositoryName));
                result.DataObjects.AddRange(repository.Select(query.ObjectType, query.RootExpressionSet));
            }
            if (execution != null)
            {
                int start = Math.Min(execution.StartingIndex, result.DataObjects.Count);
                result.DataObjects.RemoveRange(0, start);
                if (result.DataObjects.Count > execution.MaxResultCount)
                {
                    result.DataObjects.RemoveRange(execution.MaxResultCount, result.DataObjects.Count - execution.MaxResultCount);
                }
            }
            return result;
        }

        /// <summary>The first identity the context holds for the repository (names compared ignoring case).</summary>
        private RepositoryIdentity FindIdentity(String repositoryName)
        {
            IEnumerator identities = m_context.GetIdentities();
            while (identities.MoveNext())
            {
                RepositoryIdentity identity = (RepositoryIdentity)identities.Current;
                if (String.Equals(identity.RepositoryName, repositoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return identity;
                }
            }
            throw new ServiceException("No identity for repository " + repositoryName + ".");
        }
    }
}
