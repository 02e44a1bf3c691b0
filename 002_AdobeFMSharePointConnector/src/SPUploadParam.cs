/*
 * Holds the options for one upload request as plain get/set properties, with no checks or logic of
 * its own. The caller gets an instance from the factory's CreateUploadParam and then fills it in.
 */
namespace Adobe.FM.SharePoint.Connector
{
    internal class SPUploadParam : ISPUploadParam
    {
        #region Private Members
        private string m_strFilePath;
        private bool m_bUploadDependents;
        private bool m_bOverwriteFileOnUpload;
        private bool m_bIsFolderPath;
        /// <summary>
        /// Not set in the constructor, so UploadDependentComment returns null until assigned,
        /// unlike FilePath, which starts empty.
        /// </summary>
        private string m_strUploadDependentComment;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Starts with an empty path and dependents off. OverwriteFile and IsFolderPath fall back
        /// to the bool default of false.
        /// </summary>
        public SPUploadParam()
        {
            m_bUploadDependents = false;
            m_strFilePath = string.Empty;
        }
        #endregion

        #region ISPUploadParam Members
        public bool UploadDependents
        {
            get
            {
                return m_bUploadDependents;
            }
            set
            {
                m_bUploadDependents = value;
            }
        }
 
        /// <summary>
        /// Stored as given; nothing here checks that it is non-empty or that it agrees with
        /// IsFolderPath.
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
            set
            {
                m_strFilePath = value;
            }
        }

        public bool OverwriteFile
        {
            get
            {
                return m_bOverwriteFileOnUpload;
            }
            set
            {
                m_bOverwriteFileOnUpload = value;
            }
        }

        public bool IsFolderPath
        {
            get
            {
                return m_bIsFolderPath;
            }
            set
            {
                m_bIsFolderPath = value;
            }
        }

        public string UploadDependentComment
        {
            get
            {
                return m_strUploadDependentComment;
            }
            set
            {
                m_strUploadDependentComment = value;
            }
        }
        #endregion
    }
}
