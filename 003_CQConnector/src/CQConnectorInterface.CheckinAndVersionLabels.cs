public partial class CQConnectorInterface : java.lang.Object
{
    /// <summary>
    /// Returns the local path of the node's downloaded file, or null on failure. If the node's path
    /// was already processed, nothing is downloaded: the path is built by appending nodePath to
    /// m_currentDir and turning every '/' into '\', so "C:\work" plus "/content/a.xml" gives
    /// "C:\work\content\a.xml". Otherwise downloadContent2 does the work and addVersionSuffix is
    /// passed through unchanged.
    /// </summary>
    private string downloadNodeAndDependentsImpl(string cmsSession, CQNode node, string nodePath, bool addVersionSuffix)
    {
        if (fileAlreadyProcessed(node.getPath()))
        {
            return new java.lang.StringBuilder().append(m_currentDir).append(nodePath).toString().Replace('/', '\\');
        }
        try
        {
            CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder("{downloadNodeAndDependentsImpl}downloading file").append(nodePath).toString());
            CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder("{downloadNodeAndDependentsImpl}downloading file").append(nodePath).toString());
            string downloadedFilePath = downloadContent2(cmsSession, node, nodePath, true, addVersionSuffix);
            CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder("{downloadNodeAndDependentsImpl}nodeDownloadedFilePath").append(downloadedFilePath).toString());
            return downloadedFilePath;
        }
        catch (java.lang.Exception ex)
        {
            // Failures are logged with the node path and stored through SetErrorMessage instead of
            // being thrown, so callers must treat a null return as the error signal.
            CQConnectorUtil.WriteStackToLog(ex, node.getPath());
            SetErrorMessage(ex.getMessage());
        }
        return (string) null;
    }

    /// <summary>
    /// Holds no state of its own and reports whatever CQConnectorUtil.GetResolveOneLevelDepOnOrOf
    /// returns.
    /// </summary>
    public virtual bool getResolveLevelOneDep()
    {
        return CQConnectorUtil.GetResolveOneLevelDepOnOrOf();
    }

    /// <summary>
    /// Resolves nodePath against basePath as file URLs and returns only the path part, or null.
    /// With base "/content/dam/book/" and node "chap/a.xml" the result is
    /// "/content/dam/book/chap/a.xml". Without the trailing slash, "/content/dam/book" loses its
    /// last segment and gives "/content/dam/chap/a.xml".
    /// </summary>
    private static string relativizeNodePath(string basePath, string nodePath)
    {
        string resolvedPath;
        try
        {
            java.net.URL baseUrl = new java.net.URL(new java.lang.StringBuilder().append("file://").append(basePath).toString());
            java.net.URL resolvedUrl = new java.net.URL(baseUrl, nodePath);
            resolvedPath = resolvedUrl.getPath();
            // A resolved path that still contains ".." is treated as unresolvable. It is logged
            // and null is returned, the same result as a malformed URL.
            if (resolvedPath.Contains(".."))
            {
                CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder().append("Could not relativize: ").append(nodePath).toString(), basePath);
                resolvedPath = (string) null;
            }
        }
        catch (java.lang.Exception throwable)
        {
            CQConnectorUtil.WriteStackToLog(throwable, new java.lang.StringBuilder().append("Could not relativize: ").append(nodePath).append(" for: ").append(basePath).toString());
            resolvedPath = (string) null;
        }
        return resolvedPath;
    }

    /// <summary>
    /// Checks in one node in a fixed order: look up the lock token unless ignoreLocks is set, write
    /// the dependents property, unlock, then upload. It returns true only when the upload succeeds,
    /// after adding nodePath to the shared m_newNodePathSet. Every failure returns false, and
    /// exceptions are logged and stored through SetErrorMessage.
    /// </summary>
    private static bool updateContentOfNode(string cmsSession, CQNode node, string localFilePath, string nodePath, string versionLabel, string[] dependents, java.util.List lockTokenInfos, bool ignoreLocks)
    {
        try
        {
            string userId = node.getUserID();
            string lockToken = (string) null;
            if (!ignoreLocks)
            {
                CQConnectorUtil.WriteStringToLog("  {updateContentOfNode} Get Token Info", nodePath);
                // A missing token aborts the checkin only while the lock/unlock menu is enabled.
                // With the menu disabled, the method goes on with a null token.
                lockToken = getTokenInfoFromList(cmsSession, nodePath, lockTokenInfos);
                CQConnectorUtil.WriteStringToLog("  {updateContentOfNode} Get Token Info", nodePath, true);
                if (lockToken == null && !CQConnectorUtil.IsLockUnLockMenuDisabled())
                {
                    CQConnectorUtil.AlwaysWriteStringToLog("!!! Could not acquire token !!!", nodePath);
                    return false;
                }
            }
            CQConnectorUtil.WriteStringToLog("  {updateContentOfNode} Set FM_DEPENDENTS Property", nodePath);
            // Dependents are written only for files whose lower-cased extension is not in
            // TraverserExtension, so "Topic.XML" is checked as "xml".
            if (!CQConnectorUtil.TraverserExtension.contains((object) org.apache.commons.io.FilenameUtils.getExtension(nodePath).ToLower()))
            {
                setFMDependentProperty(cmsSession, node, nodePath, dependents, node.isDamAsset());
            }
            CQConnectorUtil.WriteStringToLog("  {updateContentOfNode} Set FM_DEPENDENTS Property", nodePath, true);
            // After a successful unlock, the token is recorded in the shared CQNodeToken list with
            // the user id and local file, but only when locks were in use. A failed unlock is
            // tolerated only if the lock/unlock menu is disabled.
            if (unlockNode(cmsSession, nodePath, lockToken, ignoreLocks))
            {
                if (!ignoreLocks)
                {
                    CQNodeToken.GetNodeTokenList().add((object) new CQNodeToken(nodePath, lockToken, userId, localFilePath));
                }
            }
            else if (!CQConnectorUtil.IsLockUnLockMenuDisabled())
            {
                return false;
            }
            // The upload runs last, after the unlock step. If it fails, nodePath is not added to
            // m_newNodePathSet.
            if (!checkinSingleNode(cmsSession, node, nodePath, localFilePath, versionLabel))
            {
                return false;
            }
            m_newNodePathSet.add((object) nodePath);
            return true;
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(ex));
            SetErrorMessage(ex.getMessage());
            return false;
        }
    }

    /// <summary>
    /// Attaches versionLabel to the node's current base version over WebDAV. Starting from any
    /// version node path returned for nodePath, it climbs to the enclosing version history. Among
    /// that history's children it finds the version whose UUID equals the node's base version and
    /// labels it. A missing node, history or matching version ends the method without a label or
    /// error message, while exceptions are logged and stored through SetErrorMessage.
    /// </summary>
    public virtual void addVersionLabelWebdav(string cmsSession, string nodePath, string versionLabel)
    {
        CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder("  {addVersionLabel} Setting verion to: ").append(versionLabel).toString(), nodePath);
        try
        {
            string userID = MyHttpClient.GetUserID(cmsSession);
            CQNode node = new CQNode(cmsSession, (javax.jcr.Node) null, nodePath, userID);
            if (node.exists())
            {
                string anyVersionNodePath = MyHttpClient.GetAnyVersionNodePath(cmsSession, nodePath);
                if (anyVersionNodePath != null)
                {
                    CQNode versionHistoryNode = new CQNode(cmsSession, (javax.jcr.Node) null, anyVersionNodePath, userID);
                    // Drops one trailing path segment per pass, so "/x/y/z" is retried as "/x/y",
                    // then "/x". The loop stops at the first node typed NT_VERSIONHISTORY or at a
                    // path that does not exist.
                    while (versionHistoryNode.exists() && !versionHistoryNode.getNodeType().Equals((object) NT_VERSIONHISTORY))
                    {
                        versionHistoryNode = new CQNode(cmsSession, (javax.jcr.Node) null, versionHistoryNode.getPath().Substring(0, versionHistoryNode.getPath().LastIndexOf('/')), userID);
                    }
                    // An empty history has no version to label, so nothing is sent.
                    if (versionHistoryNode.exists() && !versionHistoryNode.getChildren().isEmpty())
                    {
                        CQConnectorUtil.WriteStringToLog("  {addVersionLabel} Add Version Label", nodePath);
                        string baseVersionNode = getBaseVersionNode(cmsSession, versionHistoryNode, node.getBaseVersion());
                        if (baseVersionNode != null)
                        {
                            MyHttpClient.SetNodeVersionLabelWebdav(cmsSession, baseVersionNode, versionLabel);
                        }
                        CQConnectorUtil.WriteStringToLog("  {addVersionLabel} Add Version Label", nodePath, true);
                        return;
                    }
                }
            }
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog((System.Exception) ex);
            SetErrorMessage(ex.getMessage());
        }
    }

    /// <summary>
    /// Labels the node directly by its path, without looking up its version history. The label
    /// request is sent only when CQIsCustomPackageInstalled reports false. Otherwise the method
    /// only logs.
    /// </summary>
    public virtual void addVersionLabelHttp(string cmsSession, string nodePath, string versionLabel)
    {
        CQConnectorUtil.WriteStringToLog((string) new java.lang.StringBuilder("  {addVersionLabel} Setting verion to: ").append(versionLabel).toString(), nodePath);
        try
        {
            CQNode node = new CQNode(cmsSession, (javax.jcr.Node) null, nodePath, MyHttpClient.GetUserID(cmsSession));
            if (node.exists())
            {
                CQConnectorUtil.WriteStringToLog("  {addVersionLabel} Add Version Label", nodePath);
                if (!CQIsCustomPackageInstalled((string) cmsSession))
                {
                    MyHttpClient.SetNodeVersionLabelHttp(cmsSession, nodePath, versionLabel);
                }
                CQConnectorUtil.WriteStringToLog("  {addVersionLabel} Add Version Label", nodePath, true);
            }
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog((System.Exception) ex);
            SetErrorMessage(ex.getMessage());
        }
    }

    /// <summary>
    /// Scans the history's children, skipping the JCR_VERSION_LABELS child. It returns the path of
    /// the first version node whose UUID equals baseversion, or null if none matches. Exceptions
    /// are only logged here, not passed to SetErrorMessage, and they also yield null.
    /// </summary>
    private string getBaseVersionNode(string cmsSession, CQNode vhNode, string baseversion)
    {
        try
        {
            string userID = MyHttpClient.GetUserID(cmsSession);
            java.util.Iterator iterator = vhNode.getChildren().iterator();
            while (iterator.hasNext())
            {
                string childName = (string) iterator.next();
                if (!childName.Equals((object) JCR_VERSION_LABELS))
                {
                    CQNode versionNode = new CQNode(cmsSession, (javax.jcr.Node) null, new java.lang.StringBuilder().append(vhNode.getPath()).append("/").append(childName).toString(), userID);
                    if (versionNode.exists() && versionNode.getUUID().Equals((object) baseversion))
                    {
                        return versionNode.getPath();
                    }
                }
            }
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog((System.Exception) ex);
        }
        return (string) null;
    }

    /// <summary>
    /// Sends the local file to nodePath with versionLabel and the operation name "checkin" in one
    /// PutNodeContent call. The result is true only if that call reports success, and exceptions
    /// are logged with the path and turned into false.
    /// </summary>
    private static bool checkinSingleNode(string cmsSession, CQNode node, string nodePath, string localFilePath, string versionLabel)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("  {checkinSingleNode} Upload Content", nodePath);
            if (!MyHttpClient.PutNodeContent(cmsSession, nodePath, localFilePath, versionLabel, "checkin"))
            {
                CQConnectorUtil.WriteStringToLog("  {checkinSingleNode} Upload Content failed", nodePath, true);
                return false;
            }
            CQConnectorUtil.WriteStringToLog("  {checkinSingleNode} Upload Content", nodePath, true);
            return true;
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog((System.Exception) ex, nodePath);
            return false;
        }
    }

    /// <summary>
    /// Reports whether a saved search result contains at least one checked-out file. A "total" of
    /// zero or less returns false before any server call. Otherwise each hit's "jcr:path" is loaded
    /// as a node, and missing nodes and folders are skipped. The first remaining hit that is
    /// checked out ends the scan with true, and any exception is logged and stored, giving false.
    /// </summary>
    private bool checkSearchResultHasCheckedOutNodes(string cmsSession, string jsonFilePath)
    {
        try
        {
            org.json.simple.parser.JSONParser parser = new org.json.simple.parser.JSONParser();
            string json = readJsonFile(jsonFilePath);
            org.json.simple.JSONObject result = (org.json.simple.JSONObject) parser.parse(json);
            // json-simple parses whole numbers as Long, hence the cast before reading the value.
            long total = ((java.lang.Long) result.get((object) "total")).longValue();
            if (total <= 0L)
            {
                return false;
            }
            string userID = MyHttpClient.GetUserID(cmsSession);
            org.json.simple.JSONArray hits = (org.json.simple.JSONArray) result.get((object) "hits");
            java.util.Iterator iterator = hits.iterator();
            while (iterator.hasNext())
            {
                org.json.simple.JSONObject hit = (org.json.simple.JSONObject) iterator.next();
                string hitPath = (string) hit.get((object) "jcr:path");
                CQNode node = new CQNode(cmsSession, (javax.jcr.Node) null, hitPath, userID);
                if (node.exists() && !nodeIsFolder(cmsSession, node) && node.isCheckedOut())
                {
                    return true;
                }
            }
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog((System.Exception) ex);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
        }
        return false;
    }

    /// <summary>
    /// Adds one element named section under m_element, so m_document and m_element must already be
    /// set. For every child element of each matching section in xmlDoc with non-empty "mimetypes"
    /// and "label", it adds an Entry carrying the label and include="false" and maps label to
    /// mimetypes in hm. The section element is appended before scanning, so it appears even when no
    /// child qualifies. Returns false only on an exception.
    /// </summary>
    private bool readSection(org.w3c.dom.Document xmlDoc, string section, java.util.HashMap hm)
    {
        try
        {
            org.w3c.dom.NodeList elementsByTagName = xmlDoc.getElementsByTagName(section);
            org.w3c.dom.Element element = m_document.createElement(section);
            ((org.w3c.dom.Node) m_element).appendChild((org.w3c.dom.Node) element);

            for (int i = 0; i < elementsByTagName.getLength(); i++)
            {
                org.w3c.dom.Node item = elementsByTagName.item(i);
                for (org.w3c.dom.Node node = item.getFirstChild(); node != null; node = node.getNextSibling())
                {
                    // Text and comment children between elements are
                    // skipped.
                    if (node.getNodeType() == org.w3c.dom.Node.__Fields.ELEMENT_NODE)
                    {
                        org.w3c.dom.Element element2 = (org.w3c.dom.Element) node;
                        string attribute = element2.getAttribute("mimetypes");
                        string attribute2 = element2.getAttribute("label");
                        if (attribute.Length != 0 && attribute2.Length != 0)
                        {
                            org.w3c.dom.Element element3 = m_document.createElement("Entry");
                            element3.setAttribute("label", attribute2);
                            element3.setAttribute("include", "false");
                            ((org.w3c.dom.Node) element).appendChild((org.w3c.dom.Node) element3);
                            // A repeated label overwrites the earlier mime types in hm, but each
                            // occurrence still gets its own Entry.
                            hm.put((object) attribute2, (object) attribute);
                        }
                    }
                }
            }
        }
        catch (java.lang.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(ex));
            return false;
        }
        return true;
    }

    /// <summary>
    /// For each child whose label is a key in hm, as filled by the other overload, splits the
    /// stored comma-separated mime types and appends one query parameter per type to sb. With idx
    /// 2, m_prefix 5 and "a/b, c/d", it appends
    /// "2_group.property.5_value=a/b&amp;2_group.property.6_value=c/d&amp;" and leaves m_prefix at
    /// 7. Exceptions are only logged.
    /// </summary>
    private void readSection(org.w3c.dom.Document xmlDoc, string section, java.util.HashMap hm, java.lang.StringBuilder sb, int idx)
    {
        try
        {
            org.w3c.dom.NodeList elementsByTagName = xmlDoc.getElementsByTagName(section);
            for (int i = 0; i < elementsByTagName.getLength(); i++)
            {
                org.w3c.dom.Node item = elementsByTagName.item(i);
                for (org.w3c.dom.Node node = item.getFirstChild(); node != null; node = node.getNextSibling())
                {
                    if (node.getNodeType() == org.w3c.dom.Node.__Fields.ELEMENT_NODE)
                    {
                        org.w3c.dom.Element element = (org.w3c.dom.Element) node;
                        string key = element.getAttribute("label");
                        if (key.Length != 0 && hm.containsKey((object) key))
                        {
                            string[] array = java.lang.String.instancehelper_split((string) hm.get((object) key), ",");
                            foreach (string mimeType in array)
                            {
                                // Trim removes spaces left around each value by splitting on ","
                                // alone.
                                sb.append((string) new java.lang.StringBuilder().append(idx).append("_group.property.").append(m_prefix++).append("_value=").append(mimeType.Trim()).append("&").toString());
                            }
                        }
                    }
                }
            }
        }
        catch (java.lang.Exception throwable)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(throwable));
        }
    }

    /// <summary>
    /// Reads the "mimetypes" attribute of each matching section element itself rather than its
    /// children. No label check against hm is made here. It shares the same m_prefix counter and
    /// parameter format with readSection, so numbering continues across both methods. An absent
    /// attribute reads as an empty string and still yields one parameter with an empty value.
    /// </summary>
    private void readOtherSection(org.w3c.dom.Document xmlDoc, string section, java.util.HashMap hm, java.lang.StringBuilder sb, int idx)
    {
        try
        {
            org.w3c.dom.NodeList elementsByTagName = xmlDoc.getElementsByTagName(section);
            for (int i = 0; i < elementsByTagName.getLength(); i++)
            {
                org.w3c.dom.Node item = elementsByTagName.item(i);
                if (item.getNodeType() == org.w3c.dom.Node.__Fields.ELEMENT_NODE)
                {
                    org.w3c.dom.Element element = (org.w3c.dom.Element) item;
                    string[] array = java.lang.String.instancehelper_split(element.getAttribute("mimetypes"), ",");
                    foreach (string mimeType in array)
                    {
                        sb.append((string) new java.lang.StringBuilder().append(idx).append("_group.property.").append(m_prefix++).append("_value=").append(mimeType.Trim()).append("&").toString());
                    }
                }
            }
        }
        catch (java.lang.Exception throwable)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(throwable));
        }
    }

}
