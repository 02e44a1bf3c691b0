namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// A search operator a list field offers, with the query operator it maps to.
    /// </summary>
    internal class SPSearchCondition : ISPSearchCondition
    {
        private SP_SEARCH_CONDITION m_kCondition;
        private string m_strOperator;

        public SPSearchCondition(SP_SEARCH_CONDITION kCondition, string strOperator)
        {
            m_kCondition = kCondition;
            m_strOperator = strOperator;
        }

        public SP_SEARCH_CONDITION Condition { get { return m_kCondition; } }
        public string Operator { get { return m_strOperator; } }
    }
}
