/*
 * Holds one search term: an attribute, a condition and a value, all fixed at construction and
 * read-only afterwards.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMPropertySearchExpression : IDCTMPropertySearchExpression
    {
        private IDCTMAttribute m_objdctmAttr;
        private IDCTMSearchCondition m_objdctmSearchCondition;
        private IDCTMExpressionValue m_objdctmExpressionValue;

        public DCTMPropertySearchExpression(IDCTMAttribute dctmAttr, IDCTMSearchCondition condition, IDCTMExpressionValue objExpressionValue)
        {
            // The attribute and the condition are required. The value is not checked, so a null
            // value is accepted and handed back unchanged by AttributeValue.
            if( dctmAttr == null || condition == null )
            {
                // The failure is told apart by its error code only, because the description is
                // left empty.
                throw new DCTMException(DCTM_ERROR.INVALID_PARAMETERS, "");
            }
            this.m_objdctmAttr = dctmAttr;
            this.m_objdctmSearchCondition = condition;
            this.m_objdctmExpressionValue = objExpressionValue;
        }

        public IDCTMAttribute Attribute { get { return this.m_objdctmAttr; } }
        public IDCTMSearchCondition SearchCondition { get { return this.m_objdctmSearchCondition; } }
        public IDCTMExpressionValue AttributeValue { get { return this.m_objdctmExpressionValue; } }
    }
}
