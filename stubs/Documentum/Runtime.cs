// Stand-in for the DFS .NET SDK runtime (Emc.Documentum.FS.Runtime*): the service context, its factory and
// the service factory, as part 001 calls them. Written from those callers; the repositories live in memory
// (see Repositories.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using Emc.Documentum.FS.DataModel.Core.Context;
using Emc.Documentum.FS.DataModel.Core.Profiles;
using Emc.Documentum.FS.Services.Search;

namespace Emc.Documentum.FS.Runtime
{
    /// <summary>Thrown by a service call that the repository refuses.</summary>
    public class ServiceException : Exception
    {
        public ServiceException(String message) : base(message) { }
    }
}

namespace Emc.Documentum.FS.Runtime.Context
{
    public interface IServiceContext
    {
        void SetProfile(ContentTransferProfile profile);
        void AddIdentity(RepositoryIdentity identity);
        IEnumerator GetIdentities();
        void SetLocale(String locale);
    }

    public class ContextFactory
    {
        private static readonly ContextFactory s_instance = new ContextFactory();
        public static ContextFactory Instance { get { return s_instance; } }
        public IServiceContext NewContext() { return new ServiceContext(); }
    }

    internal class ServiceContext : IServiceContext
    {
        private readonly List<RepositoryIdentity> m_identities = new List<RepositoryIdentity>();
        internal ContentTransferProfile Profile;
        internal String Locale;

        public void SetProfile(ContentTransferProfile profile) { Profile = profile; }
        public void AddIdentity(RepositoryIdentity identity) { m_identities.Add(identity); }
        public IEnumerator GetIdentities() { return m_identities.GetEnumerator(); }
        public void SetLocale(String locale) { Locale = locale; }
    }

    public class ServiceFactory
    {
        private static readonly ServiceFactory s_instance = new ServiceFactory();
        public static ServiceFactory Instance { get { return s_instance; } }

        /// <summary>Only the search service is served here.</summary>
        public T GetRemoteService<T>(IServiceContext context) where T : class
        {
            if (typeof(T) == typeof(ISearchService))
            {
                return (T)(Object)new SearchService(context);
            }
            throw new NotSupportedException(typeof(T).FullName);
        }
    }
}
