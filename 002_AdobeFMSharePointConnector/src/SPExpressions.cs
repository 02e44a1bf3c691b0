/*
 * Holders for search terms: each class stores its constructor arguments and returns them
 * unchanged. A property expression binds a list attribute, a condition and a simple value. A
 * full-text expression carries only text. An expression set wraps a whole expressions collection
 * by reference. An attribute/value pair joins any attribute with a string. No argument is checked,
 * so a null passed in is returned as null.
 */
namespace Adobe.FM.SharePoint.Connector
{
    // Search expressions and values, holding what SPUtils is given.

    internal class SPSearchExpressionSet : ISPSearchExpressionSet
    {
        private ISPSearchExpressions m_objExpressions;

        /// <summary>
        /// Stores the reference itself, so expressions added to the collection later are still
        /// visible through Expressions.
        /// </summary>
        public SPSearchExpressionSet(ISPSearchExpressions expressions)
        {
            m_objExpressions = expressions;
        }

        public ISPSearchExpressions Expressions { get { return m_objExpressions; } }
    }

    internal class SPPropertySearchExpression : ISPPropertySearchExpression
    {
        private ISPListAttribute m_objAttr;
        private ISPSearchCondition m_objSearchCondition;
        private ISPSimpleExpressionValue m_objExpressionValue;

        public SPPropertySearchExpression(ISPListAttribute spAttr, ISPSearchCondition condition, ISPSimpleExpressionValue objExpressionValue)
        {
            m_objAttr = spAttr;
            m_objSearchCondition = condition;
            m_objExpressionValue = objExpressionValue;
        }

        public ISPListAttribute Attribute { get { return m_objAttr; } }
        public ISPSearchCondition SearchCondition { get { return m_objSearchCondition; } }
        public ISPSimpleExpressionValue AttributeValue { get { return m_objExpressionValue; } }
    }

    internal class SPSimpleExpressionValue : ISPSimpleExpressionValue
    {
        private string m_strVal;

        public SPSimpleExpressionValue(string strVal)
        {
            m_strVal = strVal;
        }

        public string Value { get { return m_strVal; } }
    }

    /// <summary>
    /// Unlike a property expression, it names no attribute or condition; the text alone is the
    /// term.
    /// </summary>
    internal class SPFullTextSearchExpression : ISPFullTextSearchExpression
    {
        private string m_strVal;

        public SPFullTextSearchExpression(string strVal)
        {
            m_strVal = strVal;
        }

        public string Value { get { return m_strVal; } }
    }

    /// <summary>
    /// Takes any ISPAttribute, not only a list attribute.
    /// </summary>
    internal class SPAttributeValuePair : ISPAttributeValuePair
    {
        private ISPAttribute m_objAttr;
        private string m_strVal;

        public SPAttributeValuePair(ISPAttribute spAtt, string objVal)
        {
            m_objAttr = spAtt;
            m_strVal = objVal;
        }

        public ISPAttribute Attribute { get { return m_objAttr; } }
        public string Value { get { return m_strVal; } }
    }
}
