/*
 * Opens repository sessions through the Documentum Foundation Services client. The constructor
 * hooks a static assembly resolver that loads SDK libraries from the folder given to Init, which
 * is stored in a static field shared by every instance. GetRepository checks the names, builds or
 * reuses this instance's service context, and registers an identity and a locale on it. It then
 * wraps the context in a DCTMRepository and initializes it. Init should run before GetRepository,
 * because GetRepository copies the stored SDK path into the preference and the resolver does
 * nothing while that path is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Emc.Documentum.FS.DataModel.Core.Profiles;
using Emc.Documentum.FS.Runtime.Context;
using Emc.Documentum.FS.DataModel.Core.Context;
using Emc.Documentum.FS.DataModel.Core.Content;

namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through
    /// IDCTMRepositoryNamespace.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class DCTMRepositoryNamespace : IDCTMRepositoryNamespace
    {
        private static String sm_strDFSSDKPath;
        /// <summary>
        /// Created on the first GetRepository call and reused after that, so every repository
        /// opened through one instance shares its identities, transfer profile and locale.
        /// </summary>
        private IServiceContext m_objIServiceContext;

        public DCTMRepositoryNamespace()
        {
            // The handler is static, so it is taken off before it is added: however many instances
            // are made, it is registered once.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolver);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
        }

        //Setting the default values for Dfs SDK path
        public void Init(String strDFSSDKPath)
        {
            sm_strDFSSDKPath = strDFSSDKPath;
        }

        public IDCTMRepository GetRepository(String strRepositoryName, String strUserLoginName, String strPassword, IDCTMRepositoryPreference dctmRepPreference)
        {
            DCTMRepository objDCTMRepository=null;
            // The preference is written before the names are checked, so it gets the SDK path even
            // when the call then throws; a null preference fails here.
            dctmRepPreference.DFSSDKPath = sm_strDFSSDKPath;
            if (String.IsNullOrEmpty(strRepositoryName) ||
                String.IsNullOrEmpty(strUserLoginName))
            {
                throw new DCTMException(DCTM_ERROR.INVALID_PARAMETERS, "");
            }
            try
            {
            SetupDCTMRepContext(strRepositoryName, strUserLoginName, strPassword, dctmRepPreference);
            objDCTMRepository = new DCTMRepository(new DCTMRepContextInfo(strRepositoryName, strUserLoginName, strPassword, m_objIServiceContext), dctmRepPreference);
            objDCTMRepository.Init();
         }
         catch(Exception e)
         {
         		// Only one level is unwrapped: an exception with an inner exception is replaced by
         		// that inner one.
         		throw (e.InnerException!=null? e.InnerException : e);
         }
            return objDCTMRepository;
        }

        private void SetupDCTMRepContext(String strRepositoryName, String strUserLoginName, String strPassword, IDCTMRepositoryPreference dctmRepPreference)
        {
            // The MTOM transfer profile is set only when the context is first made.
            if (m_objIServiceContext == null)
            {
                ContentTransferProfile objContentTransferProfile = new ContentTransferProfile();
                objContentTransferProfile.TransferMode = ContentTransferMode.MTOM;
                m_objIServiceContext = ContextFactory.Instance.NewContext();
                m_objIServiceContext.SetProfile(objContentTransferProfile);
            }
            
            // add repository identity.  if there is already a identity registered, check to see if username match
            RepositoryIdentity objRepositoryIdentity = GetRepositoryConnectionIdentity(strRepositoryName);
            if(objRepositoryIdentity!=null)
            {
            	// The repository name matched without regard to case, but the user name compares
            	// with case: an existing identity for user on this repository makes a new call for
            	// User fail with FAILURE.
            	if( ! strUserLoginName.Equals(objRepositoryIdentity.UserName) )
            	{
	            	throw new DCTMException(DCTM_ERROR.FAILURE, "");
            	}
            }
            // Reached both when no identity matched and when the matched identity has the same
            // user name.
            m_objIServiceContext.AddIdentity(new RepositoryIdentity(strRepositoryName, strUserLoginName, strPassword, null));
            
            //Set the locale in service context
            String locale="";
            // Any locale other than the four listed falls back to en.
            switch (dctmRepPreference.Locale)
            {
                case DCTM_LOCALE.EN:
                    locale = "en";
                    break;
                case DCTM_LOCALE.JP:
                    locale = "ja";
                    break;
                case DCTM_LOCALE.FR:
                    locale = "fr";
                    break;
                case DCTM_LOCALE.DE:
                    locale = "de";
                    break;
                default:
                    locale = "en";
                    break;
            }
            // The locale is set on the shared context, so the last call decides it for every
            // repository on this instance.
            m_objIServiceContext.SetLocale(locale);
        }

        private RepositoryIdentity GetRepositoryConnectionIdentity(String strRepositoryName)
        {
            IEnumerator enumerator = m_objIServiceContext.GetIdentities();
            while (enumerator.MoveNext())
            {
                // The cast expects every identity on the context to be a RepositoryIdentity; the
                // first name match is returned.
                RepositoryIdentity objReposInfo = (RepositoryIdentity)enumerator.Current;
                if (objReposInfo.RepositoryName.Equals(strRepositoryName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return objReposInfo;
                }
            }
            return null;
        }

        private static System.Reflection.Assembly AssemblyResolver(Object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly = null;
            if (!String.IsNullOrEmpty(sm_strDFSSDKPath))
            {
                string[] nameParts = args.Name.Split(',');
                string assemblyPath = sm_strDFSSDKPath;
                // Example: an SDK path of C:\sdk and a request for Emc.Documentum.FS.Runtime,
                // Version=..., Culture=neutral give
                // C:\sdk\lib\dotnet\Emc.Documentum.FS.Runtime.dll. The EndsWith check adds the
                // separator only when the path lacks a trailing one.
                assemblyPath += (sm_strDFSSDKPath.EndsWith("\\") ? "lib\\dotnet\\" : "\\lib\\dotnet\\") + nameParts[0]+ ".dll";
                // An assembly that is not in the SDK folder, like any resolve with no SDK path set,
                // returns null, so normal resolution continues.
                if (System.IO.File.Exists(assemblyPath))
                {
                    assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
                }
            }
            return assembly;
        }
    }
}
