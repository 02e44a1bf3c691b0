/*
 * Resolves the name of the user a repository context signs in as, through the Documentum DFS
 * search service. The constructor keeps a shared context object and a preference. Init queries
 * dm_user and writes the resulting name back into the context. UserName only reads it back from
 * the context, so before Init it returns whatever the context already held.
 */
using System;
using Emc.Documentum.FS.DataModel.Core.Properties;
using Emc.Documentum.FS.DataModel.Core.Query;
using Emc.Documentum.FS.Runtime.Context;
using Emc.Documentum.FS.Services.Search;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMRepository : IDCTMRepository
    {
        /// <summary>
        /// Shared context: it supplies the service context, repository and login, and receives
        /// UserName from Init.
        /// </summary>
        private DCTMRepContextInfo m_objRepContextInfo;
        private IDCTMRepositoryPreference m_objRepPreference;

        public DCTMRepository(DCTMRepContextInfo objRepContextInfo, IDCTMRepositoryPreference dctmRepPreference)
        {
            this.m_objRepContextInfo = objRepContextInfo;
            this.m_objRepPreference = dctmRepPreference;
        }

        /// <summary>
        /// Signs in with the context's repository identity and stores the signed-in user's name: the
        /// user_name of the dm_user whose user_login_name is the login. A refused identity throws.
        /// </summary>
        public void Init()
        {
            ISearchService objSearchService = ServiceFactory.Instance.GetRemoteService<ISearchService>(m_objRepContextInfo.ServiceContext);
            StructuredQuery objQuery = new StructuredQuery();
            objQuery.AddRepository(m_objRepContextInfo.RepositoryName);
            objQuery.ObjectType = "dm_user";
            ExpressionSet objExpressionSet = new ExpressionSet();
            objExpressionSet.AddExpression(new PropertyExpression(DCTMConstants.ATTR_USER_LOGIN_NAME, Condition.EQUAL, m_objRepContextInfo.UserLoginName));
            objQuery.RootExpressionSet = objExpressionSet;
            // Only the first returned object is read below, so if several dm_user entries share
            // the login, the first one returned wins.
            QueryResult objQueryResult = objSearchService.Execute(objQuery, new QueryExecution(0, 1), null);
            // No dm_user matches the login, so Init fails with FAILURE and an empty message.
            if (objQueryResult.DataObjects.Count == 0)
            {
                throw new DCTMException(DCTM_ERROR.FAILURE, "");
            }
            Property objUserName = objQueryResult.DataObjects[0].Properties.Get(DCTMConstants.ATTR_USER_NAME);
            m_objRepContextInfo.UserName = objUserName.GetValueAsString();
        }

        public String UserName { get { return m_objRepContextInfo.UserName; } }
    }
}
