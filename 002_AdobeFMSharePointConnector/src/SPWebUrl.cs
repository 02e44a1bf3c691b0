namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// The absolute URL of a SharePoint web (site).
    /// </summary>
    internal class SPWebUrl
    {
        private string m_strUrl;

        public SPWebUrl(string strUrl)
        {
            m_strUrl = strUrl;
        }

        public string Url { get { return m_strUrl; } }
    }
}
