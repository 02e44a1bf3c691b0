/*
 * Holds the values SPFprpc.SetDocumentMetaInfo writes to a document: who modified it, the
 * last-modified time, and any extra name/value properties. SPDocumentProperty is a name/value pair
 * that can't be changed after construction.
 */
using System;
using System.Collections.Generic;

namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// Meta-info to set on a document: who changed it, when, and the properties to write.
    /// </summary>
    internal class SPDocumentInfo
    {
        private string m_strModifiedBy;
        /// <summary>
        /// Stays DateTime.MinValue until set; SetDocumentMetaInfo formats it with a literal "-0000"
        /// offset and doesn't convert it to UTC.
        /// </summary>
        private DateTime m_dtModifiedDate;
        /// <summary>
        /// Created up front and exposed without a setter, so it is never null and callers add
        /// properties to it in place.
        /// </summary>
        private List<SPDocumentProperty> m_lstProperties = new List<SPDocumentProperty>();

        public string ModifiedBy
        {
            get { return m_strModifiedBy; }
            set { m_strModifiedBy = value; }
        }

        public DateTime ModifiedDate
        {
            get { return m_dtModifiedDate; }
            set { m_dtModifiedDate = value; }
        }

        public List<SPDocumentProperty> Properties
        {
            get { return m_lstProperties; }
        }
    }

    internal class SPDocumentProperty
    {
        private string m_strName;
        private string m_strValue;

        public SPDocumentProperty(string strName, string strValue)
        {
            m_strName = strName;
            m_strValue = strValue;
        }

        public string Name { get { return m_strName; } }
        public string Value { get { return m_strValue; } }
    }
}
