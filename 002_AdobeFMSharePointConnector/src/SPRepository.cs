using System.Net;
using System.Web.Services.Protocols;

namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// A SharePoint server signed in to with a user's credentials.
    /// </summary>
    internal class SPRepository
    {
        #region Private Members
        private string m_strSPHost;
        private string m_strUserName;
        private string m_strPassword;
        private string m_strDomain;
        private string m_strUserDisplayName;
        #endregion

        #region Constructor
        /// <summary>
        /// The host is the server's address with its scheme, e.g. "http://server:80".
        /// </summary>
        public SPRepository(string strSPHost, string strUserName, string strPassword, string strDomain)
        {
            m_strSPHost = strSPHost.TrimEnd('/');
            m_strUserName = strUserName;
            m_strPassword = strPassword;
            m_strDomain = strDomain;
            m_strUserDisplayName = strUserName;
        }
        #endregion

        #region Properties
        public string SPHost { get { return m_strSPHost; } }
        public string UserName { get { return m_strUserName; } }
        public string Password { get { return m_strPassword; } }
        public string Domain { get { return m_strDomain; } }

        public string UserDisplayName
        {
            get { return m_strUserDisplayName; }
            set { m_strUserDisplayName = value; }
        }

        public ICredentials Credentials
        {
            get { return new NetworkCredential(m_strUserName, m_strPassword, m_strDomain); }
        }
        #endregion

        /// <summary>
        /// The web (site) that holds the given document URL, asked of the Webs service; null when
        /// the server answers with a fault, e.g. for a URL in no site.
        /// </summary>
        public SPWebUrl GetWebUrlForUrl(string strUrl)
        {
            try
            {
                SPWebsService objWebs = new SPWebsService(this, m_strSPHost);
                return new SPWebUrl(objWebs.WebUrlFromPageUrl(strUrl));
            }
            catch (SoapException)
            {
                return null;
            }
        }
    }
}
