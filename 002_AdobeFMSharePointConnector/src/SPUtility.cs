using System.IO;
using System.Web.Services.Protocols;
using System.Xml;

namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// Path conversion, the local cached metadata, and list look-ups on the server.
    /// </summary>
    internal static class SPUtility
    {
        // The cached metadata of a local file is kept beside it, one "name=value" line.
        public const string CachedMetaDataExtension = ".spmeta";

        public static string WinRelPathToServerRelPath(string strWinRelPath)
        {
            return strWinRelPath.Replace('\\', '/');
        }

        public static void WriteDepFileListToCachedMetaData(string strLocalFileFullPath, string strDepFileList)
        {
            File.WriteAllText(strLocalFileFullPath + CachedMetaDataExtension, SPConstants.DependencyFieldName + "=" + strDepFileList);
        }

        /// <summary>
        /// The id of the document library that holds the document (SiteData service); null when the
        /// web is unknown, the URL is in no list, or the server answers with a fault.
        /// </summary>
        public static string GetListIdFromDocUrl(SPRepository repository, string strDocUrl, SPWebUrl webUrl)
        {
            if (webUrl == null)
            {
                return null;
            }
            try
            {
                string strWebID, strBucketID, strListID, strItemID;
                SPSiteDataService objSiteData = new SPSiteDataService(repository, webUrl.Url);
                if (objSiteData.GetURLSegments(strDocUrl, out strWebID, out strBucketID, out strListID, out strItemID)
                    && !string.IsNullOrEmpty(strListID))
                {
                    return strListID;
                }
            }
            catch (SoapException)
            {
            }
            return null;
        }

        /// <summary>
        /// True when the list has the dependency field or the field was added to it (Lists service
        /// GetList, then UpdateList); false when adding it failed or the server answers with a fault.
        /// </summary>
        public static bool CreateDepFieldOnList(SPRepository repository, string strListId, SPWebUrl webUrl)
        {
            try
            {
                SPListsService objLists = new SPListsService(repository, webUrl.Url);
                XmlNode list = objLists.GetList(strListId);
                if (list.SelectSingleNode(".//*[local-name()='Field' and @Name='" + SPConstants.DependencyFieldName + "']") != null)
                {
                    return true;
                }
                XmlNode listNode = list.SelectSingleNode("descendant-or-self::*[local-name()='List']");
                string strVersion = listNode == null || listNode.Attributes["Version"] == null ? null : listNode.Attributes["Version"].Value;

                XmlDocument doc = new XmlDocument();
                XmlElement fields = doc.CreateElement("Fields");
                XmlElement method = doc.CreateElement("Method");
                method.SetAttribute("ID", "1");
                XmlElement field = doc.CreateElement("Field");
                field.SetAttribute("Type", "Note");
                field.SetAttribute("DisplayName", SPConstants.DependencyFieldName);
                method.AppendChild(field);
                fields.AppendChild(method);

                XmlNode result = objLists.UpdateList(strListId, null, fields, null, null, strVersion);
                XmlNode errorCode = result.SelectSingleNode(".//*[local-name()='NewFields']/*[local-name()='Method']/*[local-name()='ErrorCode']");
                return errorCode != null && errorCode.InnerText == "0x00000000";
            }
            catch (SoapException)
            {
                return false;
            }
        }
    }
}
