/*
 * Helpers here walk repository nodes and keep shared per-walk state. A path set guarded by its own
 * lock (m_nodePathMap) is checked by fileAlreadyProcessed so each folder path is handled once.
 * removeFilesFromCQ and getDependencyData fan work out through ExecuteTask, and
 * removeFilesFromCQ's delete tasks share one AtomicBoolean so a single failure stops further
 * scheduling. addVersionLabelOnAllNodes brackets its tasks between initExecutor and exitExecutor.
 * The version helpers read a JSON history file, pick the first existing hit, parse the label
 * string into name/value pairs and join the names that match a version. getCheckoutFiles
 * recursively builds XML elements for checked-out file nodes.
 */
using System;

using javax.jcr;      // requires jcr-2.0.jar

using org.w3c.dom;

using java.util.concurrent.atomic;
using java.util;
using java.io;
using org.apache.http;
using org.apache.http.message;
using org.json.simple;
using org.json.simple.parser;

public partial class CQConnectorInterface
{
    /// <summary>
    /// Returns true only when the path is already in the set; on a first sight it records the path
    /// and returns false. On an exception it also returns false, so the caller goes on to process
    /// the path rather than skip it.
    /// </summary>
    private bool fileAlreadyProcessed(String node_path)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("fileAlreadyProcessed: ", node_path);
            printStringMap(m_nodePathMap);

            // The contains test and the add must run under one lock, or two threads asking about
            // the same new path could both get false and both process it.
            lock (m_nodePathMap)
            {
                if (m_nodePathMap.contains(node_path))
                {
                    CQConnectorUtil.WriteStringToLog("  {syncronizeMap} CACHE HIT ", node_path);
                    return true;
                }
                m_nodePathMap.add(node_path);
                dumpNodeMap();
            }
            return false;        // false will ensure that the file is processed
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, node_path);        // here we need to record with file was being processed
            SetErrorMessage(e.Message);        // here we need to record with file was being processed
            return false;        // false will ensure that the file is processed
        }
    }

    /// <summary>
    /// Removes the session's working application directory prefix and turns backslashes into
    /// forward slashes. For example, with the dir "C:\w\app", the path "C:\w\app\docs\a.txt"
    /// becomes "\docs\a.txt" and then "/docs/a.txt". Returns null after logging on any exception.
    /// </summary>
    public virtual String CQNodeGetServerPathFromLocalPath(String cmsSession, String localpath)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("CQNodeGetServerPathFromLocalPath: " + cmsSession + " " + localpath);

            String workingApplicationDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession).getAbsolutePath();
            CQConnectorUtil.WriteStringToLog("CQNodeGetServerPathFromLocalPath: " + workingApplicationDir);
            // The prefix is cut only when localpath is strictly longer and starts with it under an
            // ordinal, case-sensitive match; otherwise the whole path is kept and only its slashes
            // are converted.
            if (localpath.Length > workingApplicationDir.Length)
            {
                localpath = (localpath.StartsWith(workingApplicationDir, StringComparison.Ordinal)) ? localpath.Substring(workingApplicationDir.Length) : localpath;
            }

            CQConnectorUtil.WriteStringToLog("CQNodeGetServerPathFromLocalPath: Got local path " + localpath);
            localpath = localpath.Replace('\\', '/');
            CQConnectorUtil.WriteStringToLog("CQNodeGetServerPathFromLocalPath: Returning local path " + localpath);
            return localpath;
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, localpath);
            SetErrorMessage(e.Message);
            return null;
        }
    }

    private void addVersionLabelOnAllNodes(String cmsSession, String versionLabel, bool ignoreLockTokens)
    {
        // The executor is set up before any task is submitted, and exitExecutor runs only after
        // every path in m_newNodePathSet has been queued; no task result is checked here.
        initExecutor();

        Iterator it = m_newNodePathSet.iterator();

        while (it.hasNext())
        {
            String path = (String)it.next();

            ExecuteTask(new CQConnectorInterface.AddVersionLabelTask(this, path, cmsSession, versionLabel, ignoreLockTokens));
        }

        exitExecutor();
    }

    /// <summary>
    /// Builds a query string for executeQuery and returns whatever
    /// checkSearchResultHasCheckedOutNodes reports for a non-empty result. An empty result, a
    /// missing parent or any exception gives false.
    /// </summary>
    public virtual bool folderHasLockedNodes(String cmsSession, CQNode cqNode)
    {
        try
        {
            java.lang.StringBuilder query = new java.lang.StringBuilder();
            String currentUser = MyHttpClient.GetUserID(cmsSession);

            String nodePath = cqNode.getPath();

            //Check if it is a nt:file.If YES, then get its parent node for attaching it to another node.
            if (IsValidFileNodeType(cqNode.getNodeType()))
            {
                CQConnectorUtil.WriteStringToLog("{ShowResult} Get Parent", nodePath);
                // The parent path is the text before the last '/', so "/content/dam/a.pdf" becomes
                // "/content/dam"; if that parent node does not exist the method returns false.
                CQNode tempCqNode = new CQNode(cmsSession, null, nodePath.Substring(0, nodePath.LastIndexOf("/")), currentUser);
                if (tempCqNode.exists())
                {
                    cqNode = tempCqNode;
                }
                else return false;
                CQConnectorUtil.WriteStringToLog("{ShowResult} Get Parent", nodePath, true);
            }
            query.append("p.hitwriter=full&");
            CQConnectorUtil.WriteStringToLog("{ShowResult} Node allows DAM", nodePath);
            // For DAM assets the query is narrowed to main assets of type dam:Asset; other folders
            // are queried without a type filter.
            if (cqNode.isDamAsset())
            {
                query.append("mainasset=true&");
                query.append("type=dam:Asset&");
            }
            CQConnectorUtil.WriteStringToLog("{ShowResult} Node allows DAM", nodePath, true);

            //sort the path in alphabetical order
            query.append("orderby=path&");

            //Append the path
            query.append("path=" + cqNode.getPath() + "&");

            //returns all results in a single page
            query.append("p.limit=-1&");

            //pagination offset count
            query.append("p.offset=0");

            CQConnectorUtil.WriteStringToLog("{ShowResult} Execute Query", nodePath);
            String searchResult = executeQuery(cmsSession, query);
            CQConnectorUtil.WriteStringToLog("{ShowResult} Execute Query", nodePath, true);
            // An empty search result skips the check and falls through to false.
            if (searchResult.Length != 0)
            {
                return checkSearchResultHasCheckedOutNodes(cmsSession, searchResult);
            }
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, cqNode.getPath());
            SetErrorMessage(e.Message);
        }
        return false;
    }

    /// <summary>
    /// The ok flag is shared by every task spawned from one delete, so once any step sets it false,
    /// later calls return at entry and the dependent loop stops queuing. Beyond its checks, this
    /// method only queues a DeleteDependentTask for each dependent, passing the same flag on.
    /// </summary>
    private void removeFilesFromCQ(String cmsSession, CQNode folder, bool deleteDependents, AtomicBoolean ok)
    {
        if (!ok.get())
        {
            return;            // short circuit if error has occurred
        }

        // The path is recorded as processed before the existence test, so even a node that is
        // already gone counts as visited for this map.
        if ((fileAlreadyProcessed(folder.getPath())))
        {
            return;        // short circuit if this folder we already processed
        }

        String folderPath = folder.getPath();
        CQConnectorUtil.WriteStringToLog("DELETE NODE: started...", folderPath);

        //the node has been deleted earlier, so don't go any further.
        if (!folder.exists())
        {
            CQConnectorUtil.WriteStringToLog("DELETE NODE: Node already deleted. Success", folderPath);
            return;
        }

        //Node has been checkout already by some other user, so don't go any further.
        if (folder.isCheckedOut())
        {
            CQConnectorUtil.AlwaysWriteStringToLog("DELETE NODE: Node already checkedout. Failure", folderPath);
            ok.set(false);
            return;
        }

        //check for dependent on node delete
        if (deleteDependents)
        {
            List dependentList = folder.getFmDependents();
            Iterator pathIt = dependentList.iterator();
            while (pathIt.hasNext())
            {
                //If an error occurred, don't go any further.
                if (!ok.get())
                {
                    return;
                }

                string dependentPath = (string)pathIt.next();

                // Dependents are made relative to the folder's parent including its trailing
                // slash, e.g. "/content/a/b" gives "/content/a/"; a null result means no task is
                // queued for that dependent.
                String relativePath = relativizeNodePath(folderPath.Substring(0, folderPath.LastIndexOf("/") + 1), dependentPath);
                if (relativePath != null)
                {
                    ExecuteTask(new CQConnectorInterface.DeleteDependentTask(this, relativePath, cmsSession, folder, deleteDependents, ok));
                }
            }
        }
    }

    /// <summary>
    /// Reads the whole file as UTF-8 text into a string; after logging the stack trace of any
    /// exception it returns null.
    /// </summary>
    private String readJsonFile(String metaFilePath)
    {
        try
        {
            FileInputStream inputStreamReading = new FileInputStream(metaFilePath);
            InputStreamReader inputStreamReader = new InputStreamReader(inputStreamReading, "UTF-8");
            StringWriter writer = new StringWriter();
            // fill the Writer while reading from the Reader - one line.
            org.apache.commons.io.IOUtils.copy(inputStreamReader, writer);
            inputStreamReading.close();

            return writer.toString();
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(e));
        }
        return null;
    }

    /// <summary>
    /// Expects JSON holding a "total" count and a "hits" array whose objects carry "jcr:path".
    /// Returns the first hit whose node exists. It returns null when total is zero or less, when no
    /// hit exists, or on any error, which is logged.
    /// </summary>
    private CQNode matchVersionHistoryNode(String cmsSession, String historyMetaDataFile)
    {
        try
        {
            JSONParser metaDataParser = new JSONParser();
            String fileContent = readJsonFile(historyMetaDataFile);
            JSONObject historyMetaData = (JSONObject)metaDataParser.parse(fileContent);

            // json-simple parses integral JSON numbers as java.lang.Long, which is why "total" is
            // cast that way.
            long total = ((java.lang.Long)((HashMap)historyMetaData).get("total")).longValue();
            if (total <= 0)
            {
                return null;
            }
            String currentUser = MyHttpClient.GetUserID(cmsSession);

            JSONArray jsonArrayObj = (JSONArray)((HashMap)historyMetaData).get("hits");

            Iterator versions = ((ArrayList)jsonArrayObj).iterator(); //arraylist

            while (versions.hasNext())
            {
                Object version = versions.next();
                JSONObject jsonVersionObj = (JSONObject)version; //parent object
                String path = (string)((HashMap)jsonVersionObj).get("jcr:path");
                CQNode versionHistoryNode = new CQNode(cmsSession, null, path, currentUser);
                if (versionHistoryNode.exists())
                {
                    return versionHistoryNode;
                }
            }
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
        return null;
    }

    /// <summary>
    /// Reads the label string stored under the history node's JCR_VERSION_LABELS child and parses
    /// it by text splitting. Example: {"1.0":"v1","1.1":"v2"} loses its braces and is split on ","
    /// between quotes, then each piece on ":" between quotes. After the remaining quotes are
    /// stripped and the text trimmed, this yields (1.0, v1) and (1.1, v2). Returns null for an
    /// empty string or on error.
    /// </summary>
    private List getAllVersionLabels(String cmsSession, CQNode versionHistoryNode)
    {
        CQConnectorUtil.WriteStringToLog("{getAllVersionLabels} versionHistoryNode " + versionHistoryNode.getPath());
        try
        {
            String versionLabel = MyHttpClient.GetNodeVersionLabels(cmsSession, versionHistoryNode.getPath() + "/" + JCR_VERSION_LABELS);

            if (versionLabel == null || versionLabel.Length == 0)
            {
                return null;
            }

            // Every brace becomes a space, including any inside a name or value, so the Trim can
            // leave an empty string, which the next line turns into null.
            versionLabel = versionLabel.Replace('{', ' ').Replace('}', ' ').Trim();

            String[] labelValueArr = versionLabel.Length == 0 ? null : versionLabel.Split(new String[] { "\",\"" }, StringSplitOptions.None);

            if (labelValueArr == null || labelValueArr.Length == 0)
            {
                return null;
            }

            ArrayList arrayList = new ArrayList();

            foreach (String labelValPair in labelValueArr)
            {
                String[] versionNameLabelArr = labelValPair.Split(new String[] { "\":\"" }, StringSplitOptions.None);

                // A piece without the ":" separator cannot form a pair and is skipped instead of
                // failing the whole list.
                if (versionNameLabelArr.Length < 2)
                {
                    continue;
                }
                versionNameLabelArr[0] = versionNameLabelArr[0].Replace('"', ' ').Trim();
                versionNameLabelArr[1] = versionNameLabelArr[1].Replace('"', ' ').Trim();
                arrayList.add(new BasicNameValuePair(versionNameLabelArr[0], versionNameLabelArr[1]));
            }
            return arrayList;
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
        return null;
    }

    /// <summary>
    /// Joins, with commas, the names of the pairs whose value equals versionValue. With the pairs
    /// (1.0, v1), (1.1, v2) and (1.2, v1), the value "v1" gives "1.0,1.2". No match returns an
    /// empty string.
    /// </summary>
    private String getVersionLabels(List versionLabelAll, String versionValue)
    {
        java.lang.StringBuilder versionlabels = new java.lang.StringBuilder();
        Iterator labelIt = versionLabelAll.iterator();
        while (labelIt.hasNext())
        {
            NameValuePair nameValuePair = (NameValuePair)labelIt.next();
            if (nameValuePair.getValue().Equals(versionValue))
            {
                versionlabels.append(nameValuePair.getName() + ",");
            }
        }
        if (versionlabels.length() > 0)
        {
            // Every matching name was appended with a trailing comma, so removing the last comma
            // leaves a clean list.
            return versionlabels.deleteCharAt(versionlabels.lastIndexOf(",")).ToString();
        }
        else
        {
            return versionlabels.ToString();
        }
    }

    /// <summary>
    /// Counts how many times each path is reached in m_nodePathMapCheckCyclicDependencyDep, with 1
    /// on a first visit and one more on each later visit, and logs repeats. It then queues a
    /// DependencyTask for each dependent, whether or not the path was seen before. Errors while
    /// listing dependents are logged, not thrown.
    /// </summary>
    private void getDependencyData(CQNode node, string cmsSession, Document doc, bool recursive, ConcurrentHashSet elements)
    {
        String path = node.getPath();
        if (m_nodePathMapCheckCyclicDependencyDep.containsKey(path))
        {
            CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}keyy is already present in the map" + path);
            m_nodePathMapCheckCyclicDependencyDep.put(path, java.lang.Integer.valueOf(((java.lang.Integer)m_nodePathMapCheckCyclicDependencyDep.get(path)).intValue() + 1));
            CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}" + m_nodePathMapCheckCyclicDependencyDep.get(path));
        }
        else
        {
            m_nodePathMapCheckCyclicDependencyDep.put(path, java.lang.Integer.valueOf(1));
        }
        try
        {
            List dependentsOfnodeList = node.getFmDependents();
            Iterator pathsIterator = dependentsOfnodeList.iterator();
            while (pathsIterator.hasNext())
            {
                string dependentPath = (string)pathsIterator.next();
                ExecuteTask(new CQConnectorInterface.DependencyTask(this, dependentPath, path, cmsSession, node, doc, elements, recursive));
            }
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
    }

    /// <summary>
    /// Resets the visit counts so that the next dependency walk starts from an empty map.
    /// </summary>
    private void ClearCyclicDependancyMapDep()
    {
        m_nodePathMapCheckCyclicDependencyDep.clear();
    }

    /// <summary>
    /// Depth-first walk that appends a "node" element to the same parent for every checked-out node
    /// of a valid file type, so matches from all depths end up as flat siblings. Each recursive
    /// call catches its own exceptions, so a failing subtree is logged and its siblings are still
    /// walked.
    /// </summary>
    private void getCheckoutFiles(String cmsSession, CQNode folder, Document doc, Element parent)
    {
        try
        {
            if (folder == null)
            {
                return;
            }

            string elementPath = folder.getPath();
            CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Name", elementPath);
            String elementName = elementPath.Substring(elementPath.LastIndexOf('/') + 1);
            CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Name", elementPath, true);
            // Returning here means a JCR_CONTENT node is neither reported nor descended into.
            if (elementName.Equals(JCR_CONTENT))
            {
                return;
            }



            if (folder.isCheckedOut() && IsValidFileNodeType(folder.getNodeType()))
            {
                Element elem = doc.createElement("node");
                elem.setAttribute("name", elementName);
                elem.setAttribute("serverpath", elementPath);

                // Versionable nodes are marked "latest", and other nodes get an empty version.
                if (folder.isVersionable())
                {
                    CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Base Version", elementPath);
                    elem.setAttribute("version", "latest");
                    CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Base Version", elementPath, true);
                }
                else
                {
                    elem.setAttribute("version", "");
                }

                CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Node Property jcr:created", elementPath);
                elem.setAttribute("createdon", folder.getCreated());
                CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Node Property jcr:created", elementPath, true);

                if (folder.isCheckedOut())
                {
                    elem.setAttribute("ischeckedout", "True");
                }
                else
                {
                    elem.setAttribute("ischeckedout", "False");
                }


                // The file type is the text after the last '.', so "report.pdf" gives "pdf"; a
                // name without a dot gives -1 + 1 = 0 as the start, so the whole name is used.
                int indexofdoc = elementName.LastIndexOf(".");
                String doc_filetype = elementName.Substring(indexofdoc + 1, elementName.Length - (indexofdoc + 1));
                elem.setAttribute("filetype", doc_filetype);
                if (folder.isCheckedOutByCurrentUser())
                {
                    elem.setAttribute("isCheckedOutByCurrentUser", "True");
                }
                else
                {
                    elem.setAttribute("isCheckedOutByCurrentUser", "False");
                }
                // Every reported node is marked as the latest version, and no version lookup is
                // made.
                elem.setAttribute("isLatestVersion", "True");
                parent.appendChild(elem);
            }

            CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Child Nodes", elementPath);
            List children = folder.getChildren();
            CQConnectorUtil.WriteStringToLog("  {getCheckoutFiles} Get Child Nodes", elementPath, true);

            Iterator childIt = children.iterator();
            while (childIt.hasNext())
            {
                string theNodeName = (string)childIt.next();
                // Each child is opened by joining the folder path and the child name, reusing the
                // folder's user ID.
                CQNode theNode = new CQNode(cmsSession, null, folder.getPath() + "/" + theNodeName, folder.getUserID());
                getCheckoutFiles(cmsSession, theNode, doc, parent);
            }
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, folder.getPath());
        }
    }

    // The default definition is that the user HAS all permissions
    private static bool checkPermission(string cmsSession, string operation, string path)
    {
        // Returns true for every operation and path; none of the arguments are read.
        return true;
    }
}
