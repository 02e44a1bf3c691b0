/*
 * Downloads content-repository nodes with their dependents, checks files out through executor
 * tasks, and keeps per-user lock-token entries. downloadNodeAndDependents walks a node and its
 * dependents breadth-first, uses IsnodeIsSeen/nodeIsSeen to avoid repeats, and reports unreachable
 * dependents to AddToMissingFile. checkoutFiles either fetches content through downloadContent2 or
 * resolves a local path, then builds a CQCheckoutTask that ExecuteTask prepares with Prerun and
 * hands to the shared static m_executor. Lock-token entries are strings of the form
 * nodePath::lockToken::modifiedTime, read by getLockTokenInfo and written back whole by
 * setLockTokenInfo after WriteTokenInfo updates them or RemoveToken deletes them.
 * ClearRenterantData and the small clear methods reset the shared maps, cache and executor lists
 * between runs.
 */
using IOException = java.io.IOException;
using System.Collections.Generic;

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using File = java.io.File;
using LinkedList = java.util.LinkedList;
using JList = java.util.List;

using Exception = System.Exception;
using java.util.concurrent;

public partial class CQConnectorInterface:java.lang.Object
{
    /// <summary>
    /// Returns the local file path of the root node, which is the first node taken off the queue.
    /// Returns null if the root is null, already seen or missing on the server, or if any step
    /// throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string downloadNodeAndDependents(string cmsSession, CQNode root, string path, bool hasContent)
    {
        // Holds only the root's path; later dependents' paths are discarded.
        string result = "";

        try
        {


            // Read once and reused for every dependent CQNode built below.
            string userId = MyHttpClient.GetUserID(cmsSession);

            // Set to 1 after the first dequeue so only the root's path lands in result.
            int nIndex = 0;
            // Counts dequeued nodes, not tree depth; it goes up once per loop pass.
            int nLevel = 0;

            // Create queue to keep nodes to be created
            LinkedList nodeQueue = new LinkedList();
            // First laod root node
            if (root != null && !IsnodeIsSeen(root.getPath()) && root.exists())
            {
                // The root is marked seen before the loop, so a dependent that points back to it
                // is not queued again.
                nodeQueue.add((CQNode)(root));
                nLevel = 0;
                nodeIsSeen(root.getPath());
                CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}Adding root to queue " + root.getPath());
            }
            else
            {
                // An unusable root gives null, the same value the caller gets on an exception.
                return null;
            }

            while (!nodeQueue.isEmpty())
            {
                // Pull current CQNode from queue
                CQNode currentNode = (CQNode)nodeQueue.remove();

                // Download content for current node
                string node_filepath = downloadNodeAndDependentsImpl(cmsSession, currentNode, currentNode.getPath(), hasContent);
                // The first pass always handles the root, since it is the only node queued before
                // the loop.
                if (nIndex == 0)
                {
                    nIndex = 1;
                    result = node_filepath;
                }


                // Update current node's dependent nodes
                JList curNodeDependentsList = currentNode.getFmDependents();

                // This only logs. A null list or a non-string entry throws here, and the empty
                // catch keeps that from stopping the download.
                try
                {
                    CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}All DEPS-- ");
                    for (int index = 0; index < curNodeDependentsList.size(); index++)
                    {
                        CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}list of dependants " + (string)curNodeDependentsList.get(index));
                    }
                }
                catch (Exception e) { }


                // Create dependent nodes for current node
                if (curNodeDependentsList != null && curNodeDependentsList.size() > 0)
                {
                    CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}processing current node dependants " + currentNode.getPath());
                    foreach (string curDependentPath in curNodeDependentsList)
                    {
                        // Parent folder with its trailing slash, e.g. "/content/a/page.html" gives
                        // "/content/a/". A path with no "/" gives -1 + 1 = 0, so dirPath is empty.
                        string dirPath = currentNode.getPath().Substring(0, currentNode.getPath().LastIndexOf("/") + 1);
                        string nextDependentPath = curDependentPath;
                        //if usedApiForDependats = true, then ignore adding above dirPath as depPath is complete path.
                        if (root != null && root.isusedApiForDependats())  
                        {
                            nextDependentPath = curDependentPath;
                        }
                        else
                        {
                            // Dependent paths are treated as relative to the current node's
                            // folder: "/content/a/" + "img.png" gives "/content/a/img.png".
                            nextDependentPath = dirPath + curDependentPath;
                        }


                        CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}current dep path " + nextDependentPath);
                        CQNode newNode = null;
                        try
                        {
                            if (getResolveLevelOneDep())
                            {
                                newNode = new CQNode(cmsSession, null, nextDependentPath, userId, java.lang.Boolean.valueOf(false));
                            }
                            else
                            {
                                newNode = new CQNode(cmsSession, null, nextDependentPath, userId, java.lang.Boolean.valueOf(false));
                            }
                        }
                        catch (Exception e)
                        {
                            // If construction fails, newNode stays null and the dependent is
                            // listed as missing further down.
                            CQConnectorUtil.WriteStackToLog(e, nextDependentPath);
                        }

                        // A dependent that was already seen is skipped; one that does not exist is
                        // listed as missing and not queued.
                        if (newNode != null && !IsnodeIsSeen(newNode.getPath()))
                        {
                            // Missing nodes are not marked seen, so the same missing path can be
                            // reported again if another node depends on it.
                            if (!newNode.exists())
                            {
                                CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}missing child node" + nextDependentPath);
                                AddToMissingFile(nextDependentPath);
                            }
                            else
                            {
                                nodeIsSeen(newNode.getPath());
                                // With level-one resolution on, only dependents found while nLevel
                                // is 0 are queued. That happens only on the root's pass, because
                                // nLevel becomes 1 right after it. Nodes found later are still
                                // marked seen but are never downloaded. With it off, every new
                                // existing dependent is queued.
                                if (nLevel < 1 && getResolveLevelOneDep())
                                {
                                    nodeQueue.add(newNode);
                                }
                                else if (!getResolveLevelOneDep())
                                {
                                    nodeQueue.add(newNode);
                                }
                            }
                        }
                        else if (newNode == null)
                        {
                            CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}missing child node" + nextDependentPath);
                            AddToMissingFile(nextDependentPath);
                        }
                    }
                }
                nLevel++;
            }
            return result;
        }
        catch (Exception e)
        {
            // The error text is stored through SetErrorMessage, and the method falls through to
            // return null.
            CQConnectorUtil.WriteStackToLog(e, root.getPath());
            SetErrorMessage(e.Message);
        }
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearCyclicDependancyMap()
    {
        // Empties the path map kept for cyclic-dependency checks. ClearRenterantData does not
        // clear this map.
        m_nodePathMapCheckCyclicDependency.clear();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearMissingFile()
    {

        // The missing-file list belongs to the shared executor, so this clears it for every user
        // of m_executor.
        m_executor.ClearMissingFileList();

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetErrorMessage()
    {
        m_executor.ClearTaskMessage();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void setInternalError(int newError)
    {
        m_executor.SetInternalError(newError);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void clearCountMap()
    {
        m_executor.ClearCountMap();
    }

    /// <summary>
    /// Resets the in-memory cache, both node path maps, the missing-file list and the task message.
    /// The count map, internal error and cyclic-dependency map are left unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void ClearRenterantData()
    {
        CQConnectorUtil.WriteStringToLog("CLEARED REENTRANT DATA");
        inmemCache.clearCache();
        m_nodePathMap.clear();
        m_markNodePathMap.clear();
        ClearMissingFile();
        ResetErrorMessage();
    }

    /// <summary>
    /// Answers are cached per session in a static map, but only true is stored. A false answer asks
    /// the server again on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool CQShouldIgnoreLockTokens(string cmsSession, string path)
    {
        java.util.HashMap sessionMap = CQConnectorUtil.m_sessionIgnoreLockTokensMap;
        if (sessionMap.containsKey(cmsSession))
        {
            return ((java.lang.Boolean)sessionMap.get(cmsSession)).booleanValue();
        }
        bool result = MyHttpClient.IsVersionAPIPackageInstalled(cmsSession, path);
        if (result)
        {
            sessionMap.put(cmsSession, java.lang.Boolean.valueOf(result));
        }
        return result;
    }

    /// <summary>
    /// Performs download of specific file, downloads specific file and all its dependants if root node had content
    /// </summary>
    /// <param name="cmsSession"></param> starts session 
    /// <param name="root"></param> base node info downloaded from json file
    /// <param name="path"></param> path of file which is to be downloaded
    /// <param name="isReadOnly"></param>
    /// <param name="userId"></param>
    /// <param name="checkoutWithDependents"></param>
    /// <param name="ignoreLockTokens"></param> it stores whether locktokens info or not
    /// <param name="hasContent"></param> if it is root node, it should have some content associated to it
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string checkoutFiles(string cmsSession, CQNode root, string path, bool isReadOnly, String userId, bool checkoutWithDependents, bool ignoreLockTokens, bool hasContent)
    {
        // A path already handled returns the same backslash path form that downloadContent2
        // builds, with no download and no new checkout task.
        if (fileAlreadyProcessed(path))
        {
            CQConnectorUtil.WriteStringToLog("{checkoutFiles} file is already processed" + path);
            CQConnectorUtil.WriteStringToLog("{checkoutFiles} file is already processed" + (m_currentDir + path).Replace('/', '\\'));
            return (m_currentDir + path).Replace('/', '\\');
        }
        // The path is recorded before any download, so a repeat call during this checkout counts
        // as already processed.
        m_newNodePathSet.add(path);



        CQConnectorUtil.WriteStringToLog("UNMARKED ENTRIES: new size is: " + m_newNodePathSet.size(), path);

        bool isDamAsset = root.isDamAsset();

        String filepath;
        // downloadContent2 gets hasContent as false here, so the file is read-only only when
        // isReadOnly is set.
        if (hasContent)
        {
            filepath = downloadContent2(cmsSession, root, path, false, isReadOnly);
            CQConnectorUtil.WriteStringToLog("{checkoutFiles} have to download the content" + filepath);
        }
        else
        {
            CQConnectorUtil.WriteStringToLog("checkoutFiles: ", path);
            // Without content, only the local path is looked up and the read-only lock is removed;
            // nothing is downloaded.
            filepath = CQNodeGetLocalFilePath(cmsSession, path);
            CQConnectorUtil.WriteStringToLog("{checkoutFiles} local file path" + filepath);
            CQConnectorUtil.WriteStringToLog("checkoutFiles: RemoveReadOnlyLock ", path);
            RemoveReadOnlyLock(cmsSession, root, path, false, isReadOnly);
        }

        // filepath can be null if downloadContent2 refused the path or the node is missing; the
        // task is still built and run.
        CQCheckoutTask task = new CQCheckoutTask(this, cmsSession, root, isDamAsset, filepath, isReadOnly, true, checkoutWithDependents, ignoreLockTokens);

        ExecuteTask(task);


        return filepath;
    }

    /// <summary>
    /// Adds or updates one entry per node token. The stored time is the local file's lastModified
    /// if the file exists, otherwise the token's saved modification time. With no stored list, a
    /// new one is started, so every token is appended.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WriteTokenInfo(String cmsSession, String userId)
    {
        try
        {
            ConcurrentHashSet nodeTokenList = CQNodeToken.GetNodeTokenList();
            if (nodeTokenList.isEmpty())
            {
                return;
            }
            java.util.List prefStrings = getLockTokenInfo(cmsSession, userId);
            if (prefStrings == null)
            {
                prefStrings = new java.util.ArrayList();
            }
            java.util.Iterator nit = nodeTokenList.iterator();

            while (nit.hasNext())
            {
                CQNodeToken nodeToken = (CQNodeToken)nit.next();
                int found = 0;

                File fileTime = new File(nodeToken.getFilePath());
                long lastModifiedTime = !fileTime.exists() ? nodeToken.getFileModTime() : fileTime.lastModified();

                for (int i = 0; i < prefStrings.size(); i++)
                {
                    // Empty entries are skipped because the node path is cut at the first "::".
                    if (((string)prefStrings.get(i)).Length != 0 && !((string)prefStrings.get(i)).Equals(""))
                    {
                        string tokenNode = ((string)prefStrings.get(i)).Substring(0, ((string)prefStrings.get(i)).IndexOf("::"));
                        if (tokenNode.Equals(nodeToken.getNodePath()))
                        {
                            // Every entry matching the node path is overwritten, not just the
                            // first one.
                            prefStrings.set(i, nodeToken.getNodePath() + "::" + nodeToken.getLockToken() + "::" + lastModifiedTime);
                            found = 1;
                        }
                    }
                }
                if (found == 0)
                {
                    // A token with no matching entry is appended as a new entry.
                    prefStrings.add(nodeToken.getNodePath() + "::" + nodeToken.getLockToken() + "::" + lastModifiedTime);
                }
            }
            // The whole list is written back, including entries for nodes not in the token set.
            setLockTokenInfo(cmsSession, userId, prefStrings);
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(ex));
        }
    }

    /// <summary>
    /// Maps a repository path to a local path under m_currentDir, e.g. "C:\work" + "/a/b.txt" gives
    /// "C:\work\a\b.txt". Returns null if the result leaves m_currentDir or the node does not
    /// exist. An existing local file is reused when the node is checked out by the current user or
    /// the file is at least as new as the server copy; otherwise a download task is run.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string downloadContent2(string cmsSession, CQNode root, string path, bool hasContent, bool curDirIsViewOnly)
    {
        string newFilePath = (m_currentDir + path).Replace('/', '\\');
        CQConnectorUtil.WriteStringToLog(" downloadContent2 newFilePath" + newFilePath);
        // Blocks paths such as "/../x" that resolve outside the working directory.
        if (!IsUnderCurrentDir(newFilePath))
        {
            CQConnectorUtil.WriteStringToLog(" downloadContent2 path outside of current directory" + newFilePath);
            return null;
        }
        File file = new File(newFilePath);
        if (!(root.exists()))
        {
            return null;
        }
        bool isReadOnly = false;
        // The file is read-only for a view-only directory, or when content is expected and the
        // current user has not checked the node out.
        if (curDirIsViewOnly || (hasContent && root.isCheckedOutByCurrentUser() == false))
        {
            CQConnectorUtil.WriteStringToLog(" downloadContent2 curDirIsViewOnly isReadOnly == true");
            isReadOnly = true;
        }
        if (file.exists())
        {
            if (root.isCheckedOutByCurrentUser() == true)
            {
                file.setWritable(!isReadOnly);
                CQConnectorUtil.WriteStringToLog(" downloadContent2 file.setWritable " + (!isReadOnly));
                return newFilePath;
            }
            // Both values are milliseconds since the epoch, so a local file that is equal or newer
            // keeps its contents and only has its writable flag set.
            if (root.getLastModified().getTime() <= file.lastModified())
            {
                CQConnectorUtil.WriteStringToLog(" downloadContent2 file.setWritable " + root.getLastModified().getTime() + file.lastModified() + " " + (!isReadOnly));
                file.setWritable(!isReadOnly);
                return newFilePath;
            }
        }
        CQConnectorUtil.WriteStringToLog("  {downloadContent} Get content", path);
        // The download runs through the shared executor, and the returned path is the planned one
        // whatever the task does.
        ExecuteTask(new CQDownloadTask(cmsSession, path, newFilePath, isReadOnly));
        CQConnectorUtil.WriteStringToLog("  {downloadContent} Get content", path, true);

        return newFilePath;
    }

    /// <summary>
    /// Both paths are made absolute before comparing. The added trailing backslash stops
    /// "C:\work2\x" from matching a base of "C:\work". The comparison ignores case, and any
    /// exception counts as outside.
    /// </summary>
    private bool IsUnderCurrentDir(string filePath)
    {
        try
        {
            string baseDir = Path.GetFullPath((m_currentDir + "/").Replace('/', '\\'));
            if (!baseDir.EndsWith("\\"))
            {
                baseDir += "\\";
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex);
            return false;
        }
    }

    /// <summary>
    /// Prerun runs on the calling thread before the task goes to the shared static executor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ExecuteTask(CQTask task)
    {
        task.Prerun();
        m_executor.execute(task);
    }

    /// <summary>
    /// Uses the user's own preference node if it exists and has entries. Otherwise it reads that
    /// user's JSON under the common everyone preference folder. Returns null on any exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static java.util.List getLockTokenInfo(string cmsSession, string userId)
    {
        try
        {
            CQNode preference = userPrefNode(cmsSession, userId);
            CQConnectorUtil.WriteStringToLog("Get User Lock TOKEN preference", userId);

            if (preference != null && preference.exists() && !preference.getFmPreference().isEmpty())
            {
                return preference.getFmPreference();
            }
            CQConnectorUtil.WriteStringToLog("Get Everyone Lock TOKEN preference");

            return MyHttpClient.GetGroupPreferenceNodeInfo(cmsSession, COMMON_EVERYONE_FOLDER + "/" + COMMON_PREFERENCE_FILE +
                                                           "/" + userId + ".1.json", userId);
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex);
        }
        return null;
    }

    /// <summary>
    /// For each held token, deletes the entry whose node path and middle token part match. If no
    /// stored list is found, nothing is written.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveToken(string cmsSession, string userId)
    {
        try
        {
            ConcurrentHashSet nodeTokenList = CQNodeToken.GetNodeTokenList();
            if (nodeTokenList.isEmpty())
            {
                return;
            }
            java.util.List prefStrings = getLockTokenInfo(cmsSession, userId);
            if (prefStrings == null)
            {
                return;
            }
            java.util.Iterator nit = nodeTokenList.iterator();

            while (nit.hasNext())
            {
                CQNodeToken nodeToken = (CQNodeToken)nit.next();

                for (int i = 0; i < prefStrings.size(); i++)
                {
                    string tokenNode = ((string)prefStrings.get(i)).Substring(0, ((string)prefStrings.get(i)).IndexOf("::"));
                    string pathToken = nodeToken.getLockToken();
                    if (tokenNode.Equals(nodeToken.getNodePath()))
                    {
                        string token_details = (string)prefStrings.get(i);
                        int index_of_token = token_details.IndexOf("::");
                        // The token is the text between the first and last "::", e.g.
                        // "/a/b::tok1::1700" gives "tok1". An entry with no trailing time keeps
                        // everything after the first "::".
                        string subst_token = token_details.Substring(index_of_token + 2);
                        int token_del = subst_token.LastIndexOf("::");
                        if (token_del != -1)
                        {
                            subst_token = subst_token.Substring(0, token_del);
                        }

                        if (subst_token.Equals(pathToken))
                        {
                            // Breaking right after removal avoids walking shifted indexes, so at
                            // most one entry is removed per token.
                            prefStrings.remove(i);
                            break;
                        }
                    }
                }
            }
            setLockTokenInfo(cmsSession, userId, prefStrings);
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(getStackTrace(ex));
        }
    }
}
