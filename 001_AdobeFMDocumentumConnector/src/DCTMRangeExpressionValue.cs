/*
 * Holds an immutable from/to pair of strings that forms a range search value.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMRangeExpressionValue : IDCTMRangeExpressionValue
    {
        private String m_strFromVal;
        private String m_strToVal;

        public DCTMRangeExpressionValue(String strFromVal, String strToVal)
        {
            // Only null is rejected. Empty strings pass, and nothing checks that From comes before
            // To.
            if (strFromVal == null || strToVal == null)
            {
                throw new DCTMException(DCTM_ERROR.INVALID_PARAMETERS, "");
            }
            this.m_strFromVal = strFromVal;
            this.m_strToVal = strToVal;
        }

        public String From { get { return this.m_strFromVal; } }
        public String To { get { return this.m_strToVal; } }
    }
}
