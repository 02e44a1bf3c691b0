/*
 * An exception that carries a DCTM_ERROR code with its text. The description becomes the base
 * Message and is also kept in its own settable property, so setting Description later leaves
 * Message unchanged.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    internal class DCTMException : Exception
    {
        private DCTM_ERROR m_kErrorCode;
        private string m_strDescription;

        public DCTMException(DCTM_ERROR errorCode, string strDescription)
            : base(strDescription)
        {
            this.m_kErrorCode = errorCode;
            this.m_strDescription = strDescription;
        }

        public DCTM_ERROR ErrorCode { get { return m_kErrorCode; } set { m_kErrorCode = value; } }
        public string Description { get { return m_strDescription; } set { m_strDescription = value; } }
    }
}
