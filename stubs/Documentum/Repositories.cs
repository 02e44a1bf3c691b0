// Stand-in for the Documentum repositories behind the DFS .NET SDK: repositories and their users kept in
// memory. Not part of the SDK: tests and examples register here what they sign in with.
using System;
using System.Collections.Generic;
using Emc.Documentum.FS.DataModel.Core;
using Emc.Documentum.FS.DataModel.Core.Context;
using Emc.Documentum.FS.DataModel.Core.Query;
using Emc.Documentum.FS.Runtime;

namespace Documentum.StandIn
{
    /// <summary>Registration API: the repositories (names ignore case) and their users.</summary>
    public static class Repositories
    {
        private static readonly Dictionary<String, Repository> s_repositories = new Dictionary<String, Repository>(StringComparer.OrdinalIgnoreCase);

        public static void Register(String repositoryName)
        {
            lock (s_repositories)
            {
                if (!s_repositories.ContainsKey(repositoryName))
                {
                    s_repositories.Add(repositoryName, new Repository());
                }
            }
        }

        /// <summary>Adds a dm_user object (user_name, user_login_name) and the password it signs in with.</summary>
        public static void AddUser(String repositoryName, String loginName, String userName, String password)
        {
            Repository repository = Find(repositoryName);
            if (repository == null)
            {
                throw new ArgumentException("Repository " + repositoryName + " is not registered.");
            }
            repository.AddUser(loginName, userName, password);
        }

        internal static Repository Find(String repositoryName)
        {
            lock (s_repositories)
            {
                Repository repository;
                return s_repositories.TryGetValue(repositoryName ?? "", out repository) ? repository : null;
            }
        }
    }

    internal class Repository
    {
        private readonly List<DataObject> m_objects = new List<DataObject>();
        private readonly Dictionary<String, String> m_passwords = new Dictionary<String, String>();

        internal void AddUser(String loginName, String userName, String password)
        {
            DataObject user = new DataObject("dm_user");
            user.Properties.Set("user_name", userName);
            user.Properties.Set("user_login_name", loginName);
            lock (this)
            {
                m_objects.RemoveAll(o => o.Type == "dm_user" && o.Properties.Get("user_login_name").GetValueAsString() == loginName);
                m_objects.Add(user);
                m_passwords[loginName] = password;
            }
        }

        /// <summary>Refuses an unknown login or a wrong password.</summary>
        internal void SignIn(RepositoryIdentity identity)
        {
            lock (this)
            {
                String password;
                if (identity.UserName == null || !m_passwords.TryGetValue(identity.UserName, out password) || password != identity.Password)
                {
                    throw new ServiceException("Authentication failed for user " + identity.UserName + ".");
                }
            }
        }

        internal List<DataObject> Select(String objectType, ExpressionSet expressions)
        {
            lock (this)
            {
                return m_objects.FindAll(o => o.Type == objectType && (expressions == null || expressions.Matches(o)));
            }
        }
    }
}
