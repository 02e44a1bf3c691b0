using System;
using System.Runtime.InteropServices;

namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Preferences passed to GetRepository; COM callers reach it through IDCTMRepositoryPreference.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class DCTMRepositoryPreference : IDCTMRepositoryPreference
    {
        private String m_strDFSSDKPath;
        private DCTM_LOCALE m_kLocale;

        public String DFSSDKPath { get { return this.m_strDFSSDKPath; } set { this.m_strDFSSDKPath = value; } }
        public DCTM_LOCALE Locale { get { return this.m_kLocale; } set { this.m_kLocale = value; } }
    }
}
