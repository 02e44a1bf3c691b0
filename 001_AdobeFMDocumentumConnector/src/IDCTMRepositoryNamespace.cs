/*
 * Init takes a DFS SDK path; GetRepository opens a named repository with login, password and
 * preferences.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMRepositoryNamespace
    {
        void Init(String strDFSSDKPath);
        IDCTMRepository GetRepository(String strRepositoryName, String strUserLoginName, String strPassword, IDCTMRepositoryPreference dctmRepPreference);
    }
}
