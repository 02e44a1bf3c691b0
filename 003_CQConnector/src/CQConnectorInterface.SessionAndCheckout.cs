using System;
using java.util;

public partial class CQConnectorInterface
{
    static CQConnectorInterface()
    {
        FM_DEPENDENTS = "fmDependents";
        CONTENT_METADATA_JSON = "/jcr:content/metadata.json";
        NT_FILE = "nt:file";
        NT_FOLDER = "nt:folder";
        NT_UNSTRUCTURED = "nt:unstructured";
        NT_VERSIONHISTORY = "nt:versionHistory";
        SLING_ORDERED_FOLDER = "sling:OrderedFolder";
        SLING_FOLDER = "sling:Folder";
        MIX_VERSIONABLE = "mix:versionable";
        MIX_LOCKABLE = "mix:lockable";
        DAM_ASSET = "dam:Asset";
        JCR_CONTENT = "jcr:content";
        JCR_CREATED = "jcr:created";
        JCR_LASTMODIFIED = "jcr:lastModified";
        JCR_PRIMARY_TYPE = "jcr:primaryType";
        COMMON_EVERYONE_FOLDER = "/home/groups/everyone";
        USER_AREA_FOLDER = "preferences";
        COMMON_PREFERENCE_FILE = "fmPreference";
        SLING_REOURCE_TYPE = "sling:resourceType";
        JCR_VERSION_STORAGE = "/jcr:system/jcr:versionStorage";
        JCR_VERSION_HISTORY = "jcr:versionHistory";
        JCR_BASE_VERSION = "jcr:baseVersion";
        JCR_VERSION_LABELS = "jcr:versionLabels";
        JCR_VERSION_ROOT = "jcr:rootVersion";
        JCR_UUID = "jcr:uuid";
        m_SearchFileTypeFmDocumentsMap = new HashMap();
        m_SearchFileTypeImagesMap = new HashMap();
        m_SearchFileTypeMultimediaMap = new HashMap();
        m_SearchFileTypeDocumentsMap = new HashMap();
        m_SearchFileTypeOthersMap = new HashMap();
        m_SearchTagBusinessMap = new HashMap();
        m_SearchTagIndustryMap = new HashMap();
        m_SearchTagLifeStyleMap = new HashMap();
        m_SearchTagNatureMap = new HashMap();
        m_SearchTagVectorsMap = new HashMap();
        m_SearchTagOtherMap = new HashMap();
        m_SessionUserPrefNodeMap = new java.util.concurrent.ConcurrentHashMap();
        // SetMaxThreads changes this later within 1 to 100.
        MYTHREADS = 10;
        m_executor = new CQExecutorService();
        m_nodePathMap = new ConcurrentHashSet();
        m_newNodePathSet = new ConcurrentHashSet();
        // Insertion order, so "the first marked entry" is the first one the host marked.
        m_markNodePathMap = new LinkedHashMap();
        m_propertyMap = new java.util.concurrent.ConcurrentHashMap();
        m_nodePathMapCheckCyclicDependency = new java.util.concurrent.ConcurrentHashMap();
        m_nodePathMapCheckCyclicDependencyDep = new java.util.concurrent.ConcurrentHashMap();
        inmemCache = new InMemoryCache(CQConnectorUtil.MaxCacheCapacity.intValue());
    }

    /// <summary>
    /// Opens a session: the working folder userArea\name, sign-in and the root listing, then the
    /// repository check. Returns the session key that every other call takes, or null when the
    /// server refuses the sign-in. The three flags are the CQConnectorUtil setters that nothing
    /// else calls, in the order CQConnectorUtil declares them: debug logging, one-level
    /// dependency resolution, checkin with dependents.
    /// </summary>
    public virtual string CreateCRXSession(string name, string serverUrl, string user, string password, string userArea, string workspace, bool debugLogging, bool resolveOneLevelDep, bool checkinWithDep)
    {
        CQConnectorUtil.SetDebugLogOnOrOff(debugLogging);
        CQConnectorUtil.SetResolveOneLevelDepOnOrOf(resolveOneLevelDep);
        CQConnectorUtil.SetCheckInWithDep(checkinWithDep);
        string cmsSession = Guid.NewGuid().ToString();
        CQConnectorUtil.WriteStringToLog("{CreateCRXSession} " + name + " " + serverUrl + " " + user);
        CQConnectorUtil.createCRXApplicationDir(cmsSession, userArea, name);
        if (!MyHttpClient.InitHttpClient(cmsSession, serverUrl, user, password, workspace))
        {
            SetErrorMessage("Login failed: " + serverUrl);
            return null;
        }
        RepositoryIsCQ(cmsSession);
        return cmsSession;
    }

    private static void executeUploadTask(string cmsSession, CQNode parentNode, string newNodePath, string nodeName, string localFilePath, string[] dependency, bool isMainNode, string baseFilePath)
    {
        CQConnectorUtil.WriteStringToLog("  {executeUploadTask} Upload content", newNodePath);
        if (!MyHttpClient.PutNodeContent(cmsSession, newNodePath, localFilePath, parentNode.getComment(), "upload"))
        {
            if (baseFilePath != null && baseFilePath.Length != 0)
            {
                AddToMissingFile(newNodePath, baseFilePath);
                nodeInternalError(baseFilePath);
            }
            else
            {
                AddToMissingFile(newNodePath);
                nodeInternalError();
            }
            return;
        }
        // Dependents and the lock/version mixins are queued in m_propertyMap for the batch update.
        setFMDependentProperty(cmsSession, parentNode, newNodePath, dependency, false);
        enableLocking2(cmsSession, newNodePath);
        m_newNodePathSet.add(newNodePath);
    }

    /// <summary>
    /// Locks the node for the current user unless the copy is view-only; a node locked by someone
    /// else is listed as missing with the lock message. The token is kept for the token file
    /// unless lock tokens are ignored.
    /// </summary>
    internal virtual bool NodeTryCheckout(string cmsSession, CQNode node, string nodePath, bool curDirIsViewOnly, string userId, string localFilePath, bool ignoreLockTokens)
    {
        if (curDirIsViewOnly || node.isCheckedOutByCurrentUser())
        {
            return true;
        }
        if (node.isCheckedOut())
        {
            AddToMissingFile(nodePath + CQConnectorUtil.GetNodeIsLockedMessage());
            return false;
        }
        string token = lockNode(cmsSession, nodePath, userId, ignoreLockTokens);
        if (token == null)
        {
            SetErrorMessage("Checkout failed: " + nodePath);
            return false;
        }
        if (!ignoreLockTokens)
        {
            appendLockToken(nodePath, token, userId, localFilePath);
        }
        node.setCheckOut(true);
        node.setCheckedOutByCurrentUser(true);
        return true;
    }

    private static string lockNode(string cmsSession, string nodePath, string owner, bool ignoreLockTokens)
    {
        CQConnectorUtil.WriteStringToLog("  {lockNode} owner " + owner, nodePath);
        return MyHttpClient.LockNode(cmsSession, nodePath, owner, ignoreLockTokens);
    }

    private void refreshcq(string cmsSession)
    {
        inmemCache.clearCache();
        CRXSessionRefresh(cmsSession);
    }

    private static List readTokenInfo(string cmsSession, string userId)
    {
        return getLockTokenInfo(cmsSession, userId);
    }

    /// <summary>
    /// Writes the token entries where getLockTokenInfo reads them: the user's preference node when
    /// it exists, otherwise the user's entry under the everyone folder.
    /// </summary>
    private static void setLockTokenInfo(string cmsSession, string userId, List tokens)
    {
        CQNode preference = userPrefNode(cmsSession, userId);
        if (preference != null && preference.exists())
        {
            MyHttpClient.SetUserFMPreferneceInfo(cmsSession, preference.getPath(), tokens);
        }
        else
        {
            MyHttpClient.SetUserFMPreferneceInfo(cmsSession, COMMON_EVERYONE_FOLDER + "/" + COMMON_PREFERENCE_FILE + "/" + userId, userId, tokens);
        }
    }

    /// <summary>
    /// The preference node under the user's home, looked up once per session; null when the server
    /// knows no home for the user.
    /// </summary>
    private static CQNode userPrefNode(string cmsSession, string userId)
    {
        string path = (string)m_SessionUserPrefNodeMap.get(cmsSession);
        if (path == null)
        {
            string home = MyHttpClient.GetPreferenceNodePath(cmsSession, userId);
            if (home == null)
            {
                return null;
            }
            path = home + "/" + USER_AREA_FOLDER;
            m_SessionUserPrefNodeMap.put(cmsSession, path);
        }
        return new CQNode(cmsSession, null, path, userId);
    }

    private static bool nodeIsFolder(string cmsSession, CQNode node)
    {
        string type = node.getNodeType();
        return type != null && (type.Equals(NT_FOLDER) || type.Equals(SLING_FOLDER) || type.Equals(SLING_ORDERED_FOLDER) || type.Equals("rep:AuthorizableFolder"));
    }

    /// <summary>
    /// The repository path of a local file under the session's working folder, with forward
    /// slashes; "" when the file is not under that folder.
    /// </summary>
    private static string getCmsFilePathFromFilePath(string cmsSession, string filePath)
    {
        string workingDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession).getAbsolutePath();
        if (filePath == null || filePath.Length <= workingDir.Length || !filePath.StartsWith(workingDir, StringComparison.Ordinal))
        {
            return "";
        }
        return filePath.Substring(workingDir.Length).Replace('\\', '/');
    }

    /// <summary>Appends "name=value&amp;" from the attribute of the first tag element, if set.</summary>
    private void readNodeAttribute(org.w3c.dom.Document doc, string tagName, string queryName, string attributeName, java.lang.StringBuilder query)
    {
        org.w3c.dom.NodeList list = doc.getElementsByTagName(tagName);
        if (list.getLength() > 0)
        {
            string value = ((org.w3c.dom.Element)list.item(0)).getAttribute(attributeName);
            if (value.Length != 0)
            {
                query.append(queryName).append("=").append(value).append("&");
            }
        }
    }

    /// <summary>A date range on jcr:created from the From and To texts under CreateDate.</summary>
    private void readDateBetweenSection(org.w3c.dom.Document doc, java.lang.StringBuilder query, int idx)
    {
        org.w3c.dom.NodeList list = doc.getElementsByTagName("CreateDate");
        if (list.getLength() == 0)
        {
            return;
        }
        org.w3c.dom.Element createDate = (org.w3c.dom.Element)list.item(0);
        org.w3c.dom.NodeList from = createDate.getElementsByTagName("From");
        org.w3c.dom.NodeList to = createDate.getElementsByTagName("To");
        string lower = from.getLength() > 0 ? from.item(0).getTextContent().Trim() : "";
        string upper = to.getLength() > 0 ? to.item(0).getTextContent().Trim() : "";
        if (lower.Length == 0 && upper.Length == 0)
        {
            return;
        }
        query.append(idx).append("_daterange.property=").append(JCR_CREATED).append("&");
        if (lower.Length != 0)
        {
            query.append(idx).append("_daterange.lowerBound=").append(lower).append("&");
        }
        if (upper.Length != 0)
        {
            query.append(idx).append("_daterange.upperBound=").append(upper).append("&");
        }
    }

    /// <summary>
    /// One OR group over the DAM format property: a hit matching any MIME type listed for the file
    /// types or tags read by readPreference counts.
    /// </summary>
    private void readSearchTypeAndTagSection(org.w3c.dom.Document doc, java.lang.StringBuilder query, int idx)
    {
        m_prefix = 1;
        query.append(idx).append("_group.p.or=true&");
        query.append(idx).append("_group.property=jcr:content/metadata/dc:format&");
        readSection(doc, "FmDocuments", m_SearchFileTypeFmDocumentsMap, query, idx);
        readSection(doc, "Images", m_SearchFileTypeImagesMap, query, idx);
        readSection(doc, "Documents", m_SearchFileTypeDocumentsMap, query, idx);
        readSection(doc, "Multimedia", m_SearchFileTypeMultimediaMap, query, idx);
        readOtherSection(doc, "Others", m_SearchFileTypeOthersMap, query, idx);
        readSection(doc, "Business", m_SearchTagBusinessMap, query, idx);
        readSection(doc, "Industry", m_SearchTagIndustryMap, query, idx);
        readSection(doc, "Lifestyle", m_SearchTagLifeStyleMap, query, idx);
        readSection(doc, "Nature", m_SearchTagNatureMap, query, idx);
        readSection(doc, "Vectors", m_SearchTagVectorsMap, query, idx);
    }

    public static CustomPair addToCache(string nodePath, string uri)
    {
        return inmemCache.refer(nodePath, uri);
    }

    public static void updateWithResponse(string nodePath, string uri, bool key, List values)
    {
        inmemCache.UpdateQueueObjectWithResponse(nodePath, uri, key, values);
    }

    internal partial class CQCheckoutTask
    {
        /// <summary>
        /// After the node itself, its dependents are locked and fetched the same way when asked
        /// for; checkoutFiles skips paths already handled, so cycles end.
        /// </summary>
        public override void RunInternal()
        {
            if (!this.checkoutWithDependents)
            {
                return;
            }
            string path = this.node.getPath();
            string folder = path.Substring(0, path.LastIndexOf('/') + 1);
            Iterator it = this.node.getFmDependents().iterator();
            while (it.hasNext())
            {
                string dependent = (string)it.next();
                string depPath = this.node.isusedApiForDependats() ? dependent : relativizeNodePath(folder, dependent);
                if (depPath == null)
                {
                    continue;
                }
                CQNode depNode = new CQNode(this.cmsSession, null, depPath, this.node.getUserID());
                if (!depNode.exists())
                {
                    AddToMissingFile(depPath);
                    continue;
                }
                if (this.outer.NodeTryCheckout(this.cmsSession, depNode, depPath, this.curDirIsViewOnly, this.node.getUserID(), this.outer.CQNodeGetLocalFilePath(this.cmsSession, depPath), this.ignoreLockTokens))
                {
                    this.outer.checkoutFiles(this.cmsSession, depNode, depPath, this.curDirIsViewOnly, this.node.getUserID(), this.checkoutWithDependents, this.ignoreLockTokens, true);
                }
            }
        }
    }
}
