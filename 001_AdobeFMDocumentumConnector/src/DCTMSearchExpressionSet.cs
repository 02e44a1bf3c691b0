/*
 * Groups a set of search expressions under one operator that joins them.
 */
namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMSearchExpressionSet : IDCTMSearchExpressionSet
    {
        private IDCTMSearchExpressions m_objExpressions;
        private DCTM_SEARCH_EXPRESSION_SET_OPERATOR m_kSearchOperator;

        public DCTMSearchExpressionSet(IDCTMSearchExpressions expressions)
        {
            // The expressions are required. The operator starts as AND and can be changed later
            // through the Operator setter.
            if (expressions == null)
            {
                throw new DCTMException(DCTM_ERROR.INVALID_PARAMETERS, "");
            }
            this.m_kSearchOperator = DCTM_SEARCH_EXPRESSION_SET_OPERATOR.AND;
            this.m_objExpressions = expressions;
        }

        public DCTM_SEARCH_EXPRESSION_SET_OPERATOR Operator { get { return this.m_kSearchOperator; } set { this.m_kSearchOperator = value; } }
        public IDCTMSearchExpressions Expressions { get { return this.m_objExpressions; } }
    }
}
