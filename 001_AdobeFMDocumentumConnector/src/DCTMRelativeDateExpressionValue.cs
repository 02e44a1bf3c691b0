/*
 * Holds a relative date choice for a search value.
 */
namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMRelativeDateExpressionValue : IDCTMRelativeDateExpressionValue
    {
        private DCTM_DATE m_kDate;

        /// <summary>
        /// Leaves Date at the enum's zero value until the setter or the other constructor supplies
        /// one.
        /// </summary>
        public DCTMRelativeDateExpressionValue()
        {
        }

        public DCTMRelativeDateExpressionValue(DCTM_DATE kDate)
        {
            this.m_kDate = kDate;
        }

        public DCTM_DATE Date
        {
            get
            {
                return this.m_kDate;
            }
            set
            {
                this.m_kDate = value;
            }
        }
    }
}
