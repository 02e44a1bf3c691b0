/*
 * Carries the details of one document version as settable fields and derives the next major and
 * minor version labels from the dotted CurrentVersion string. Both derived properties parse
 * CurrentVersion on every read. They therefore need it to be set to a numeric dotted label first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Adobe.FM.SharePoint.Connector
{
    public class SPVersion : ISPVersion
    {
        #region Private Members

        string m_strVersionNumber;
        bool m_bIsMajor;
        string m_strComment;
        string m_strVersionUrl;
        string m_strModifiedBy;
        string m_strModified;
        string m_strSize;

        #endregion

        #region Constructor
        /// <summary>
        /// Modified and Size are left null here, while the other strings start empty. With the
        /// empty CurrentVersion, the next-version properties cannot be parsed.
        /// </summary>
        public SPVersion()
        {
            m_strVersionNumber = string.Empty;
            m_strModifiedBy = string.Empty;
            m_bIsMajor = false;
            m_strComment = string.Empty;
            m_strVersionUrl = string.Empty;
        }
        #endregion
        #region ISPVersion Members

        public string CurrentVersion
        {
            get
            {
                return m_strVersionNumber;
            }
            set
            {
                m_strVersionNumber=value;
            }
        }

        /// <summary>
        /// Takes only the segment before the first dot, adds one and formats it with one decimal in
        /// the invariant culture, so "3.2" gives "4.0" whatever the locale. An empty or non-numeric
        /// leading segment makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public string NextMajorVersion
        {
            get
            {
                var strArray = CurrentVersion.Split('.');
                var iMajorVersion = Convert.ToInt32(strArray[0]);
                var iNextMajorVersion = iMajorVersion + 1;
                return iNextMajorVersion.ToString("F1", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Increments the segment after the last dot as an integer and keeps everything before it.
        /// For example, "3.2" gives "3.3" and "1.9" gives "1.10". "5" has no dot, so pos is -1, the
        /// prefix is empty and the result is "6".
        /// </summary>
        public string NextMinorVersion
        {
            get
            {
                string strCurrentVersionNumber = CurrentVersion;
                var strArray = strCurrentVersionNumber.Split('.');

                var iMinorVersion = Convert.ToInt32(strArray[strArray.Length - 1]);
                var iNextMinorVersion = iMinorVersion + 1;

                int pos = strCurrentVersionNumber.LastIndexOf('.');
                // Cuts the string just after the last dot so that the new number replaces the old
                // last segment.
                strCurrentVersionNumber = strCurrentVersionNumber.Remove(pos + 1);

                return strCurrentVersionNumber.Insert(pos + 1, iNextMinorVersion.ToString());
            }
        }

        public string ModifiedBy
        {
            get
            {
                return m_strModifiedBy;
            }
            set
            {
                m_strModifiedBy = value;
            }
        }

        public bool IsMajor
        {
            get
            {
                return m_bIsMajor;
            }
            set
            {
                m_bIsMajor = value;
            }
        }

        public string Comment
        {
            get
            {
                return m_strComment;
            }
            set
            {
                m_strComment = value;
            }
        }

        public string Url
        {
            get
            {
                return m_strVersionUrl;
            }
            set
            {
                m_strVersionUrl = value;
            }
        }

        public string Modified
        {
            get
            {
                return m_strModified;
            }
            set
            {
                m_strModified = value;
            }
        }

        public string Size
        {
            get
            {
                return m_strSize;
            }
            set
            {
                m_strSize = value;
            }
        }

        #endregion
    }
}
