using System;
using System.Xml;
using System.Collections.Generic;
using System.Security.Principal;

namespace Adobe.FM.SharePoint.Connector
{
    // This class reads dependency file from user PC, and uploads the file to SharePoint
    class SPLocalDependencyReader
    {
        // This variable is used for iterate through the file name stored in this.nodes
        private int     m_nCounter;
        private int     m_nCount;
        private string[] nodes;
        private bool checkoutWithDependents;

        // The member variable, "checkoutWithDependents" and "nodes" are used
        // as the read-only cache of the corresponding item in the meta data.
        // After the "SyncSelectedFilesWithServer()" function called by some operation 
        // like checkout with dependency, checkin with dependency, or doucment sync with
        // dependency, the "SPLocalDependencyReader" object will be reinitialized 
        // with or without dependency information provived. The constructor can detect
        // whether the "FMDependencyFile" field in the meta data is modified.
        public SPLocalDependencyReader(string DepFileName)
        {
            //get content from local dependency file
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the local file are not fetched.
            doc.XmlResolver = null;
            doc.Load(DepFileName);
            XmlNode node = doc.SelectSingleNode(@"/root");
            // If the root lacks this attribute, nodes stays null and m_nCount stays 0, so the
            // later methods see an empty list.
            XmlNode attrNode = node.Attributes[SPConstants.DependencyAttrName];
            if (attrNode != null)
            {
                // Only the exact lowercase string "true" turns on checkout with dependents; any
                // other value leaves it false.
                if (attrNode.Value == "true")
                {
                    this.checkoutWithDependents = true;
                }

                // The dictionary drops duplicate paths. Its key order is what ends up in nodes, so
                // the order is not promised to match the file.
                Dictionary<string, int> nodeHash = new Dictionary<string, int>();
                XmlNodeList list = doc.SelectNodes(@"/root/File");
                foreach (XmlNode childNode in list)
                {
                    // Each File element's first child supplies the path. An element with no child
                    // would throw here.
                    if (!nodeHash.ContainsKey(childNode.FirstChild.InnerText))
                    {
                        nodeHash.Add(childNode.FirstChild.InnerText, 0);
                    }
                }

                this.nodes = new string[nodeHash.Count];
                nodeHash.Keys.CopyTo(this.nodes, 0);
                this.m_nCount = nodeHash.Count;
            }
            this.m_nCounter = 0;
        }

        /// <summary>
        /// Gives an empty string once the list is used up, when it was never loaded, or when
        /// checkout with dependents is off.
        /// </summary>
        public string GetNextFileName()
        {
            string result = string.Empty;
            if (nodes != null && checkoutWithDependents && m_nCounter < nodes.Length)
            {
                result = nodes[m_nCounter++];
            }

            return result;
        }

        public bool WriteDepFileToServer(SPRepository Repository, string serverFileName, bool WriteEmptyDependency)
        {
            string strDepFileList = string.Empty;
            // Entries blanked by DeleteCurrentFileFromDepList are skipped. Each kept path is
            // converted to server form and followed by the delimiter, so a non-empty list always
            // ends with it.
            for (int i = 0; i < this.m_nCount; i++)
            {
                if (!string.IsNullOrEmpty(nodes[i]))
                {
                    strDepFileList += SPUtility.WinRelPathToServerRelPath(nodes[i]) + SPConstants.DependencyDelimiter;
                }
            }

            // When every entry was blanked, nothing is written unless the caller asks for an empty
            // dependency value.
            if (!WriteEmptyDependency && string.IsNullOrEmpty(strDepFileList))
            {
                return false;
            }

            SPWebUrl objISPWebUrl = Repository.GetWebUrlForUrl(serverFileName);
            string listId = SPUtility.GetListIdFromDocUrl(Repository, serverFileName, objISPWebUrl);
            // Metadata is written only if the list is found and the dependency field exists on it,
            // or can be created.
            if (listId != null && SPUtility.CreateDepFieldOnList(Repository, listId, objISPWebUrl))
            {
                SPDocumentInfo docInfo = new SPDocumentInfo();
                SPDocumentProperty docProp = new SPDocumentProperty(SPConstants.DependencyFieldName, strDepFileList);
                docInfo.ModifiedBy = WindowsIdentity.GetCurrent().Name;
                docInfo.ModifiedDate = System.DateTime.Now.ToUniversalTime();
                docInfo.Properties.Add(docProp);
                // Any SOAP or other failure is swallowed and reported only as a false return.
                try
                {
                    SPFprpc objFPRPCService = new SPFprpc(
                        Repository.UserName,
                        Repository.Password,
                        Repository.SPHost,
                        Repository.Domain,
                        Repository.UserDisplayName);
                    objFPRPCService.SetDocumentMetaInfo(serverFileName, docInfo);
                    return true;
                }
                catch (System.Web.Services.Protocols.SoapException)
                {
                }
                catch (Exception)
                {  
                }
            }
            return false;
        }

        // After a file is read-only file when uploaded to server, we need delete this file from this.nodes
        public void DeleteCurrentFileFromDepList()
        {
            // Acts on the entry last returned by GetNextFileName, so that method must have
            // returned a name first.
            this.nodes[m_nCounter - 1] = string.Empty;
        }

        // if the file which is not readonly file when load from local file system, but a readonly file when
        // download from the server, the path will be different from the path loaded from local stored 
        // dependency file, find the same file and coutinue iterate.
        public void DeleteReadOnlyFolderPathFromCurrentPath(string viewOnlyFolderName)
        {
            // Also acts on the entry last returned by GetNextFileName.
            string filePath             = this.nodes[m_nCounter - 1];
            string[] strArray           = filePath.Split('\\');
            for (int i = 0; i < strArray.Length; i++)
            {
                if (string.Equals(strArray[i], viewOnlyFolderName))
                {
                    // A match in the first segment leaves the path unchanged.
                    if (i < 1)
                    {
                        break;
                    }
                    // The matched segment and the one before it are both dropped. For example,
                    // "a\b\ro\c.fm" with "ro" at index 2 becomes "a\c.fm".
                    this.nodes[m_nCounter - 1] = string.Join("\\", strArray, 0, i-1) + "\\" + string.Join("\\", strArray, i+1, strArray.Length-i-1);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the same delimited list format as WriteDepFileToServer, but to the local cached
        /// metadata rather than to the server.
        /// </summary>
        public void UpdateLocalDependencyFile(string localFileFullPath)
        {
            string strDepFileList = string.Empty;
            for (int i = 0; i < this.m_nCount; i++)
            {
                if (!string.IsNullOrEmpty(nodes[i]))
                {
                    strDepFileList += SPUtility.WinRelPathToServerRelPath(nodes[i]) + SPConstants.DependencyDelimiter;
                }
            }
            SPUtility.WriteDepFileListToCachedMetaData(localFileFullPath, strDepFileList);
        }
    }
}
