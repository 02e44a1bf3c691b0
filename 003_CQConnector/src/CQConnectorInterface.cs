/*
 * Connects a desktop client to a content repository: it creates missing folder chains, queues node
 * uploads, checks files in, and builds advanced-search queries from an XML preference file.
 * Repository calls go through MyHttpClient, CQNode and CQConnectorUtil, and the static m_executor
 * collects missing-file entries and error messages. Configuration, caches and upload bookkeeping
 * sit in static fields that every instance shares. uploadSingleNode reserves a node path in
 * m_nodePathMap before handing the upload to ExecuteTask, so a path already reserved is not queued
 * again.
 */
using System;
using System.IO;
using java.util;
using javax.jcr;
using javax.xml.parsers;
using org.w3c.dom;

public partial class CQConnectorInterface : java.lang.Object
{
    public static string FM_DEPENDENTS;
    static string CONTENT_METADATA_JSON;

    static string NT_FILE;
    public static string NT_FOLDER;
    public static string NT_UNSTRUCTURED;
    public static string NT_VERSIONHISTORY;
    public static string SLING_ORDERED_FOLDER;
    public static string SLING_FOLDER;

    public static string MIX_VERSIONABLE;
    public static string MIX_LOCKABLE;
    public static string DAM_ASSET;

    public static string JCR_CONTENT;
    public static string JCR_CREATED;
    public static string JCR_LASTMODIFIED;
    public static string JCR_PRIMARY_TYPE;

    static string COMMON_EVERYONE_FOLDER;
    static string USER_AREA_FOLDER;
    static string COMMON_PREFERENCE_FILE;

    public static string SLING_REOURCE_TYPE;
    public static string JCR_VERSION_STORAGE;
    public static string JCR_VERSION_HISTORY;
    public static string JCR_BASE_VERSION;
    public static string JCR_VERSION_LABELS;
    public static string JCR_VERSION_ROOT;
    public static string JCR_UUID;

    static Repository m_rep;
    static string m_server;
    java.io.File m_currentDir;

    static string m_missingFileMessage;

    static Document m_document;
    static Element m_element;
    static bool m_RepositoryIsCQ;
    static bool m_ShowDamFilesOnly;
    static bool m_SortChildren;
    static string[] m_DamFolders;

    static int m_iAllowedChar;
    static string m_allowedChars;
    static int m_prefix;

    internal static java.util.HashMap m_SearchFileTypeFmDocumentsMap;
    internal static java.util.HashMap m_SearchFileTypeImagesMap;
    internal static java.util.HashMap m_SearchFileTypeMultimediaMap;
    internal static java.util.HashMap m_SearchFileTypeDocumentsMap;
    internal static java.util.HashMap m_SearchFileTypeOthersMap;
    internal static java.util.HashMap m_SearchTagBusinessMap;
    internal static java.util.HashMap m_SearchTagIndustryMap;
    internal static java.util.HashMap m_SearchTagLifeStyleMap;
    internal static java.util.HashMap m_SearchTagNatureMap;
    internal static java.util.HashMap m_SearchTagVectorsMap;
    internal static java.util.HashMap m_SearchTagOtherMap;

    static java.util.concurrent.ConcurrentHashMap m_SessionUserPrefNodeMap;

    public static int MYTHREADS;
    /// <summary>
    /// Collects the missing-file list and task error messages that AddToMissingFile,
    /// SetErrorMessage and the check-in and upload paths report.
    /// </summary>
    private static CQExecutorService m_executor;

    private static String m_uploadMainNodePath;

    /// <summary>
    /// Holds the full paths of nodes that uploadSingleNode has reserved. A path stays here after
    /// its task is queued, and is removed only when its name fails validation.
    /// </summary>
    private static ConcurrentHashSet m_nodePathMap;
    private static ConcurrentHashSet m_newNodePathSet;
    private static Map m_markNodePathMap;
    public static java.util.concurrent.ConcurrentHashMap m_propertyMap;
    private static java.util.concurrent.ConcurrentHashMap m_nodePathMapCheckCyclicDependency;
    private static java.util.concurrent.ConcurrentHashMap m_nodePathMapCheckCyclicDependencyDep;

    public static InMemoryCache inmemCache;

    /// <summary>
    /// Records the entry in the executor's missing-file list and writes it to the log.
    /// ExecuteCheckin also uses this to report a failed check-in by node path.
    /// </summary>
    public static void AddToMissingFile(String file)
    {
        CQConnectorUtil.WriteStringToLog("  {AddToMissingFile}", file);
        try
        {
            m_executor.AddToMissingFileList(file);
        }
        catch (Exception e) {
            CQConnectorUtil.WriteStringToLog(" EXCEPTION {AddToMissingFile}", file);
            m_executor.AddToMissingFileList(file);
        }
    }

    /// <summary>
    /// Works recursively from the leaf towards the root. For "a/b/c" that does not exist, it first
    /// ensures "a/b", then creates "c" under the path it gets back. It returns the path on success
    /// and null otherwise.
    /// </summary>
    public static String EnsureExist(String cmsSession, bool isDAM, string path)
    {
        String returnPath = null;

        if (MyHttpClient.PathExists(cmsSession, path))
        {
            returnPath = path;
        }
        else if (path.IndexOf("/") != -1)
        {
            String pp = EnsureExist(cmsSession, isDAM, path.Substring(0, path.LastIndexOf('/')));
            if (pp != null)
            {
                if (MyHttpClient.CreateFolder(cmsSession, pp, path.Substring(path.LastIndexOf('/') + 1), isDAM))
                {
                    returnPath = path;
                }
                else if (MyHttpClient.PathExists(cmsSession, path))
                {
                    returnPath = path;
                }
            }
        }

        return returnPath;
    }

    /// <summary>
    /// Returns true both when the upload task is queued and when the path was already reserved. It
    /// returns false for an invalid node name or an exception, and records the reason in those
    /// cases.
    /// </summary>
    public static bool uploadSingleNode(String session, CQNode node, String localFilePath, String nodeName, String[] dependency, String userId, bool isMainNode, String baseFilePath)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} Adding" + localFilePath + " dependency " + dependency);
            String newNodesPath = node.getPath() + "/" + nodeName;
            CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} newNodesPath " + newNodesPath);

            // The check, the reservation and any rollback all happen under one lock. Two calls for
            // the same path therefore cannot both get past the contains test.
            lock (m_nodePathMap)
            {
                // A duplicate path counts as done without queuing a second task, so a node that
                // several uploads depend on is sent once.
                if (m_nodePathMap.contains(newNodesPath))
                {
                    CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} CACHE HIT" + newNodesPath);
                    return true;
                }

                CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} Adding" + newNodesPath);
                m_nodePathMap.add(newNodesPath);
                dumpNodeMap();

                // The name is checked after the path has been reserved. On failure, the
                // reservation is removed so a later call with a corrected name is not treated as a
                // cache hit.
                if (checkIfNodeNameIsValid(nodeName, true) == false)
                {
                    CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} node name is not valid " + nodeName);

                    // When a base file is known, the error is attributed to that file. Otherwise
                    // it is reported without a file.
                    if (baseFilePath != null && baseFilePath.Length != 0)
                    {
                        AddToMissingFile(newNodesPath + " ("+ CQConnectorUtil.GetNodeNameHasInvalidCharsMsg() + ")", baseFilePath);
                        nodeInternalError(baseFilePath);
                    }
                    else
                    {
                        CQConnectorUtil.WriteStringToLog("  {uploadSingleNode} node name is not valid " + nodeName);
                        AddToMissingFile(newNodesPath + " (" + CQConnectorUtil.GetNodeNameHasInvalidCharsMsg() + ")");
                        nodeInternalError();
                    }
                    m_nodePathMap.remove(newNodesPath);
                    return false;
                }
            }

            // Leaves the lock before queuing, so the upload itself runs outside the critical
            // section.
            ExecuteTask(new CQConnectorInterface.UploadTask(session, node, nodeName, localFilePath, dependency, isMainNode, baseFilePath));
            return true;
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(e));
            if (baseFilePath != null && baseFilePath.Length != 0)
            {
                SetErrorMessage(e.Message, baseFilePath);
            }
            else
            {
                SetErrorMessage(e.Message);
            }
        }

        return false;
    }

    /// <summary>
    /// Uploads new content only when the local file is still on disk. A missing file sets an error
    /// message and is not treated as an exception.
    /// </summary>
    public static bool ExecuteCheckin(String cmsSession, CQNode node, String localFilePath, String nodePath, String versionLabel, String[] dependency, java.util.List lockTokenInfos, bool ignoreLockTokens)
    {
        bool success = false;
        try
        {
            CQConnectorUtil.WriteStringToLog("ExecuteCheckin: cmsSession node nodePath versionLabel dependency lockTokenInfos" + cmsSession + node.getPath() + versionLabel + dependency + CQConnectorUtil.ListToString(lockTokenInfos));
            java.io.File file = new java.io.File(localFilePath);
            if (file.exists())
            {
                CQConnectorUtil.WriteStringToLog("CHECKIN: Uploading file", localFilePath);
                success = updateContentOfNode(cmsSession, node, localFilePath, nodePath, versionLabel, dependency, lockTokenInfos, ignoreLockTokens);
            }
            else
            {
                SetErrorMessage("Cannot Checkin File: " + localFilePath + " (File is missing from the disk)");
            }

            // The local copy becomes read-only only after a successful upload. Any other outcome
            // that did not throw adds "Checkin failed" with the node path to the missing-file
            // list.
            if (success)
            {
                // make file read only
                CQConnectorUtil.makeLocalFileReadOnly(localFilePath);
                CQConnectorUtil.WriteStringToLog("CHECKIN: Marked local file read only", localFilePath);
            }
            else
                AddToMissingFile("Checkin failed: " + nodePath);
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, nodePath);
            SetErrorMessage(e.Message);
        }

        return success;
    }

    /// <summary>
    /// Messages go to the shared executor, not to a field on this instance, so every caller reports
    /// into one queue.
    /// </summary>
    public static void SetErrorMessage(String errMsg)
    {
        m_executor.AddTaskMessage(errMsg);
    }

    /// <summary>
    /// When ignoreLockTokens is false the label is added over WebDAV. When it is true it goes
    /// through the HTTP route.
    /// </summary>
    public virtual void addVersionLabel(String cmsSession, String nodePath, String versionLabel, bool ignoreLockTokens)
    {
        if (!ignoreLockTokens)
            addVersionLabelWebdav(cmsSession, nodePath, versionLabel);
        else
            addVersionLabelHttp(cmsSession, nodePath, versionLabel);
    }

    private void ClearOperationState()
    {
        ClearOperationState(true);
    }

    private void RepositoryIsCQ(String workspace)
    {
        // The flag is reset to false first, so a failed probe leaves the repository marked as not
        // CQ.
        m_RepositoryIsCQ = false;

        try
        {
            CQConnectorUtil.WriteStringToLog("  {RepositoryIsCQ} Get NodeTypeManager");
            // Probes DAM support through a CQNode at the workspace root "/".
            CQNode cqnode = new CQNode(workspace, null, "/", null);
            m_RepositoryIsCQ = cqnode.supportDam();
            CQConnectorUtil.WriteStringToLog("  {RepositoryIsCQ} Get NodeTypeManager", true);
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(e));
        }
    }

    /// <summary>
    /// Only writes two log entries here. It returns false only if that logging throws.
    /// </summary>
    public virtual bool CRXSessionRefresh(String cmsSession)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("{SessionRefresh}");
            CQConnectorUtil.WriteStringToLog("{SessionRefresh}", true);
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
            SetErrorMessage(e.Message);
            return false;
        }

        return true;
    }

    //
    //  Advance Search - Read AdvanceSearch.xml
    //
    private bool readPreference(String filename, String filename1)
    {
        java.io.File file = new java.io.File(filename);
        if (file.exists() == false)
        {
            return false;
        }

        // Init root node
        bool modified = true;

        try
        {
            // This builder only creates the empty output document, so it has no entity settings.
            // The parser below, which reads the file, turns off external general and parameter
            // entities.
            DocumentBuilderFactory factory1 = DocumentBuilderFactory.newInstance();
            DocumentBuilder builder1 = factory1.newDocumentBuilder();
            m_document = builder1.newDocument();

            Element rootnode = m_document.createElement("AdvanceSearch");
            m_document.appendChild(rootnode);
            // m_element is pointed at the current group element, first FileTypes and later Tags,
            // before that group's sections are read into the shared m_document.
            m_element = null;
            m_element = m_document.createElement("FileTypes");
            rootnode.appendChild(m_element);

            DocumentBuilderFactory factory2 = DocumentBuilderFactory.newInstance();
            factory2.setFeature("http://xml.org/sax/features/external-general-entities", false);
            factory2.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
            DocumentBuilder builder2 = factory2.newDocumentBuilder();
            Document doc = builder2.parse(file);

            // readSection sits on the left of the &&, so every section is still read after an
            // earlier one returns false. modified stays true only if all nine calls return true.
            modified = readSection(doc, "FmDocuments", m_SearchFileTypeFmDocumentsMap) && modified;
            modified = readSection(doc, "Images", m_SearchFileTypeImagesMap) && modified;
            modified = readSection(doc, "Documents", m_SearchFileTypeDocumentsMap) && modified;
            modified = readSection(doc, "Multimedia", m_SearchFileTypeMultimediaMap) && modified;

            m_element = null;
            m_element = m_document.createElement("Tags");
            rootnode.appendChild(m_element);
            // Only five tag sections are read here. m_SearchTagOtherMap and
            // m_SearchFileTypeOthersMap are not filled by this method.
            modified = readSection(doc, "Business", m_SearchTagBusinessMap) && modified;
            modified = readSection(doc, "Industry", m_SearchTagIndustryMap) && modified;
            modified = readSection(doc, "Lifestyle", m_SearchTagLifeStyleMap) && modified;
            modified = readSection(doc, "Nature", m_SearchTagNatureMap) && modified;
            modified = readSection(doc, "Vectors", m_SearchTagVectorsMap) && modified;
            m_element = null;

            // The output is written as UTF-8 with an XML declaration, indented two spaces. Both
            // the Xalan and XSLT property names for indent amount are set.
            if (modified)
            {
                javax.xml.transform.TransformerFactory tFactory = javax.xml.transform.TransformerFactory.newInstance();
                javax.xml.transform.Transformer transformer = tFactory.newTransformer();
                transformer.setOutputProperty("encoding", "utf-8");
                transformer.setOutputProperty("omit-xml-declaration", "no");

                // beautify the xml output
                transformer.setOutputProperty("indent", "yes");
                transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
                transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
                javax.xml.transform.dom.DOMSource source = new javax.xml.transform.dom.DOMSource(m_document);
                java.io.File outFile = new java.io.File(filename1);
                javax.xml.transform.stream.StreamResult result = new javax.xml.transform.stream.StreamResult(outFile);
                transformer.transform(source, result);
            }

            return modified;
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(e));
        }

        return false;
    }

    //
    //  Build Query based on AdvanceSearch.xml
    //
    private java.lang.StringBuilder buildQuery(String filename)
    {
        java.io.File file = new java.io.File(filename);
        if (file.exists() == false)
        {
            return null;
        }

        try
        {
            DocumentBuilderFactory factory1 = DocumentBuilderFactory.newInstance();
            factory1.setFeature("http://xml.org/sax/features/external-general-entities", false);
            factory1.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
            DocumentBuilder builder1 = factory1.newDocumentBuilder();
            Document document = builder1.parse(file);

            java.lang.StringBuilder query = new java.lang.StringBuilder();
            // Numbers the groups of conditions. The date section gets 0 and the type and tag
            // section gets 1, because of the post-increment below.
            int unionClause = 0;

            query.append("p.hitwriter=full&");

            // Fixed conditions come first: full hit output, and main assets of type dam:Asset
            // only.
            query.append("mainasset=true&");
            query.append("type=dam:Asset&");

            //
            // Search <FullText> for the match
            //
            readNodeAttribute(document, "FullText", "fulltext", "label", query);
            readNodeAttribute(document, "Path", "path", "path", query);
            query.append("orderby=path&");

            //
            // Search <CreateDate> Between <From> and <To>
            //
            readDateBetweenSection(document, query, unionClause++);

            //
            // Search <FileTypes> and <Tags> via Union
            //
            readSearchTypeAndTagSection(document, query, unionClause);

            query.append("p.limit=-1&");
            query.append("p.offset=0");

            return query;
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }

        return null;
    }

}
