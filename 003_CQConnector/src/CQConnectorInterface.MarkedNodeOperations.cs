using System;
using System.Collections.Generic;
using java.io;
using java.lang;
using java.util;

public partial class CQConnectorInterface
{
    #region - CQGetParentNode 

    public virtual string CQGetParentNode(string cmsSession, string nodePath)
    {
        try
        {
            string userID = MyHttpClient.GetUserID(cmsSession);
            string parentPath = null;
            CQNode node = new CQNode(cmsSession, null, nodePath, userID);

            // We must use logic to determine whether the path being used is unsafe for use.  Unsafe paths:
            // sling:OrderedFolder, nt:folder, rep:AuthorizableFolder

            // Get the primary type of the node to be used in this tree
            string ntype = node.getNodeType();
            // Folder-like node types are treated as their own parent, so the path returned is the
            // node's own path, not the one above it.
            bool nodeIsUnsafe = ntype == SLING_ORDERED_FOLDER || ntype == NT_FOLDER || ntype == "rep:AuthorizableFolder";
            CQConnectorUtil.WriteStringToLog("{GetParentNode} Get Parent", nodePath);

            // DAM assets and all non-folder nodes go up one path segment. If the path has no "/",
            // LastIndexOf returns -1, Substring throws, and the method returns null.
            if (node.isDamAsset() || !nodeIsUnsafe)
            {
                // e.g.  If the nodepath leaf node end with jcr:content
                CQNode parentNode = new CQNode(cmsSession, null, nodePath.Substring(0, nodePath.LastIndexOf("/")), userID);
                // When the computed parent does not exist, the method returns null, the same as on
                // error.
                if (parentNode.exists())
                    parentPath = parentNode.getPath();
            }
            else
            {
                parentPath = node.getPath();
            }
            CQConnectorUtil.WriteStringToLog("{GetParentNode} Get Parent", nodePath, true);

            // Null is returned both on error and when no parent exists, so callers cannot tell the
            // two apart.
            return parentPath;
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, nodePath);
        }

        return null;
    }


    #endregion

    #region - CRXIsNodeDamAsset

    // Input: Node Path (String)
    // Output: True or False (Boolean)
    public virtual bool CRXIsNodeDamAsset(string cmsSession, string nodePath)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("{NodeIsDAMAsset} Get Parent", nodePath);
            CQNode node = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            CQConnectorUtil.WriteStringToLog("{NodeIsDAMAsset} Get Parent", nodePath, true);

            // Any exception, including one from GetUserID, gives false, which looks the same as a
            // node that is not a DAM asset.
            return node.isDamAsset();
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, nodePath);
        }

        return false;
    }

    #endregion

    #region - CQNodeRestoreVersion

    public virtual bool CQNodeRestoreVersion(javax.jcr.Session cmsSession, string nodePath, string version)
    {

        return false;
    }

    #endregion

    #region - PathExist

    // Shared Function
    // Input: Node Path (String)
    // Output: Exist or Not Exist (Boolean)
    public virtual bool PathExist(string cmsSession, string cmsObjectPath)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("{PathExist} Get Parent", cmsObjectPath);
            // An exception gives false, so a path that could not be checked is reported as not
            // existing.
            bool findResult = MyHttpClient.PathExists(cmsSession, cmsObjectPath);
            CQConnectorUtil.WriteStringToLog("{PathExist} Get Parent", cmsObjectPath, true);

            return findResult;
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, cmsObjectPath);
        }

        return false;
    }

    #endregion

    #region - MoveCopy

    // Shared Function
    // Input: Source path (String), Destination path (Sting), "To Move" (Boolean)
    // Output: Success(TRUE) or Fail(FALSE)
    public virtual bool CRXCopyNode(string cmsSession, string srcPath, string destPath, bool toMove)
    {
        try
        {
            if (toMove)
            {
                CQConnectorUtil.WriteStringToLog("{MoveNode}", srcPath);
                CQConnectorUtil.WriteStringToLog("{MoveNode}", srcPath, true);
                CQConnectorUtil.WriteStringToLog("{MoveNode} Session save");
                CQConnectorUtil.WriteStringToLog("{MoveNode} Session save", true);
            }
            else
            {
                // Copy
                try
                {
                    CQConnectorUtil.WriteStringToLog("{CopyNode}", srcPath);
                    CQConnectorUtil.WriteStringToLog("{CopyNode}", srcPath, true);
                }
                catch (System.Exception e)
                {
                    CQConnectorUtil.WriteStackToLog(e, srcPath);

                    CQConnectorUtil.WriteStringToLog("{CopyNode}", srcPath);
                    CQConnectorUtil.WriteStringToLog("{CopyNode}", srcPath, true);
                }

                CQConnectorUtil.WriteStringToLog("{CopyNode} Session save");
                CQConnectorUtil.WriteStringToLog("{CopyNode} Session save", true);
            }

            // Both branches only write log lines and always return true; no node is moved or
            // copied here.
            return true;
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
            SetErrorMessage(e.Message);
        }
        return false;
    }


    #endregion

    #region - CQMarkNodeForOperation

    // (6. Sync WC && CMS) Mark CMS Node for Update || (7. Publish) Mark CMS Node for Publish
    // 1. User: Backup -> Restore or Update
    // 2. System: Mark all CMS nodes*
    // 3. User: Remove -> Remote all WC files

    // Input: Node Path (String)
    // Output: NA
    public virtual void CQMarkNodeForOperation(string cmsSession, string nodePath, bool readOnly, bool withDeps)
    {
        CQConnectorUtil.WriteStringToLog("{CQMarkNodeForOperation} nodePath " + nodePath + " readOnly " + readOnly + " withDeps" + withDeps);

        // A path that is already marked and visited is skipped. A path that is marked but not yet
        // visited is replaced below by a new, unvisited cache entry.
        if (m_markNodePathMap.containsKey(nodePath) && ((CQFileCache)m_markNodePathMap.get(nodePath)).isVisited())
            return; //already visitied. dont repeat..

        // 1. replace / with \ , so as to match the output of conversion; 
        string newFilePath = CQConnectorUtil.getWorkingApplicationDir(cmsSession) + nodePath;

        CQConnectorUtil.WriteStringToLog("{CQMarkNodeForOperation} newFilePath " + newFilePath);
        // The local path uses backslashes, for example a working dir plus "/content/a" becomes
        // "...\content\a". The map key stays the repository path with forward slashes.
        newFilePath = newFilePath.Replace('/', '\\');

        CQConnectorUtil.WriteStringToLog("{CQMarkNodeForOperation} newFilePath " + newFilePath);
        CQFileCache cacheEntry = new CQFileCache(cmsSession, newFilePath, readOnly, withDeps);
        // The key is the repository path, and the value holds the local file path and the readOnly
        // and withDeps flags that the checkout, cancel and download loops read back.
        m_markNodePathMap.put(nodePath, cacheEntry);

        CQConnectorUtil.WriteStringToLog("{CQMarkNodeForOperation} CQFileCache ");
        CQConnectorUtil.WriteStringToLog("Marked! Size is " + m_markNodePathMap.size(), nodePath);
    }


    #endregion

    #region - CQCheckoutAndDownloadAllNodes

    // (6. Sync WC && CMS) CMS to WC || Copy CMS scripts in DEV to QA
    // Input: N/A
    // Output: (Completed or Error) (TYPE: INT)
    public virtual bool CQCheckoutAndDownloadAllNodes(string cmsSession, bool checkoutWithDependents)
    {
        CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} cmsSession checkoutWithDependents" + cmsSession + checkoutWithDependents);
        // this will also init the m_executor and m_currentDir
        ClearOperationState(false);
        m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
        CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} getWorkingApplicationDir " + m_currentDir);
        // (1) Get the List of Node and User ID
        try
        {
            string userId = MyHttpClient.GetUserID(cmsSession);
            CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} GetUserID " + userId);
            int first = 0;
            int ignoreLockTokens = 0;

            bool curDirIsViewOnly = m_currentDir.Equals(CQConnectorUtil.getViewOnlyApplicationDir(cmsSession));
            CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} curDirIsViewOnly " + curDirIsViewOnly);

            // (2) COLLECT ALL MARKED ENTRIES, PERFORM CQ NODE PREPARE OPERATIONS AND MOVE THEM TO UNMARKED SET,
            //     CONVERT & REVISE THE ENTRIES, AND FINALLY DOWNLOAD THEM TO WORKING COPY
            initExecutor();
            CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Loop start...");
            Iterator markedIterator = m_markNodePathMap.entrySet().iterator();
            while (markedIterator.hasNext())
            {
                Map.Entry markedEntry = (Map.Entry)markedIterator.next();
                CQFileCache cqFileCache = (CQFileCache)markedEntry.getValue();
                CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} cqFileCahe " + cqFileCache.getFilePath());

                // Visited entries from an earlier run are skipped, so each marked node is acted on
                // once until its entry is replaced.
                if (cqFileCache.isVisited())
                {
                    CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Already visited", cqFileCache.getFilePath());
                    continue; //donot act for those are already visited...
                }
                CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Now visiting", cqFileCache.getFilePath());

                // (2.1.1) File is Read Only
                bool isReadOnly = cqFileCache.isReadOnly();
                CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} cqFileCahe " + cqFileCache.getFilePath() + " check read only " + isReadOnly);
                // set as visited
                cqFileCache.setVisited(true);

                // [Task 1] ONLY CHECK FIRST ENTRY FOR LOCK TOKENS
                if (first == 0)
                {
                    // Only the first marked entry decides whether lock tokens are ignored, and
                    // that choice then holds for every entry in this run. The order of
                    // m_markNodePathMap's iterator decides which entry that is.
                    ignoreLockTokens = CQShouldIgnoreLockTokens(cmsSession, (string)markedEntry.getKey()) ? 1 : 0;
                    first = 1;
                }

                // A writable entry is checked out through CheckoutInitTask. A read-only entry is
                // only downloaded and added to m_newNodePathSet.
                if (!isReadOnly)
                {
                    CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} cqFileCahe " + cqFileCache.getFilePath() + " read only is false");
                    CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} CheckoutInitTask");

                    // [Task 2] CHECK OUT NODE AND GET BRANCH
                    CheckoutInitTask cit = new CheckoutInitTask(this, cmsSession, (string)markedEntry.getKey(), userId,
                            curDirIsViewOnly, checkoutWithDependents, ignoreLockTokens != 0);
                    ExecuteTask(cit);
                }

                //(2.1.2) File is Read Only
                else
                {
                    CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} cqFileCahe " + cqFileCache.getFilePath() + " read only is true");
                    CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} CQDownloadTask");

                    // Move to unmarked Set with write lock
                    m_newNodePathSet.add((string)markedEntry.getKey());
                    CQConnectorUtil.WriteStringToLog("UNMARKED ENTRIES: new size is: " + m_newNodePathSet.size(), (string)markedEntry.getKey());

                    // [Task 3] DOWNLOAD NODE TO WC
                    CQDownloadTask cdt = new CQDownloadTask(cmsSession, (string)markedEntry.getKey(), cqFileCache.getFilePath(), isReadOnly);
                    ExecuteTask(cdt);
                }
            }
            CQConnectorUtil.WriteStringToLog("Exiting Checkout Executor");
            exitExecutor();
            CQConnectorUtil.WriteStringToLog("Exited Checkout Executor");
            // The token info is written only when the first entry did not ask to ignore lock
            // tokens. It runs after exitExecutor, so the queued checkout tasks come first.
            if (ignoreLockTokens == 0)
            {
                // keep the token
                WriteTokenInfo(cmsSession, userId);
            }
            CQConnectorUtil.WriteStringToLog("After ignore lock tokens in checkout");


        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
            SetErrorMessage(e.Message);
        }
        CQConnectorUtil.WriteStringToLog("Checkout trying to return status");
        CQConnectorUtil.WriteStringToLog("{CQCheckoutAndDownloadAllNodes} m_executor status " + m_executor.GetTaskStatus());
        // The result comes from the executor's task status, not from whether the try block
        // finished. An exception caught above returns whatever status the executor already holds.
        bool outerVar = m_executor.GetTaskStatus();
        return outerVar;
    }

    #endregion

    #region - CQCancelCheckoutAllNodes

    // (2. Sync WC && CMS) WC to CMS	// Cancel Check Out
    // Input: Reverse checkout file with modification
    //              Reverse checkout check out file
    // Output (Completed or Error) (TYPE: INT)
    public virtual bool CQCancelCheckoutAllNodes(string cmsSession, bool revertAllFile, bool revertUnchangedFile)
    {
        CQConnectorUtil.WriteStringToLog("{CQCancelCheckoutAllNodes} " + cmsSession);
        // this will also init the m_executor and m_currentDir
        ClearOperationState(false);

        m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
        CQConnectorUtil.WriteStringToLog("{CQCancelCheckoutAllNodes} getWorkingApplicationDir " + m_currentDir);
        try
        {
            string userId = MyHttpClient.GetUserID(cmsSession);
            int first = 0;
            int ignoreLockTokens = 0;
            ArrayList tokens = new ArrayList();

            initExecutor();
            tokens = new ArrayList();
            CQConnectorUtil.WriteStringToLog("{CQCancelCheckoutAllNodes} tokens " + CQConnectorUtil.ListToString(tokens));
            CQConnectorUtil.WriteStringToLog("{CQCancelCheckoutAllNodes} Cancel Checkout File");
            Iterator entryIterator = m_markNodePathMap.entrySet().iterator();
            while (entryIterator.hasNext())
            {
                Map.Entry entry = (Map.Entry)entryIterator.next();
                if (first == 0)
                {
                    ignoreLockTokens = CQShouldIgnoreLockTokens(cmsSession, (string)entry.getKey()) ? 1 : 0;
                    // Tokens are loaded once, from the first entry, and the same list is handed to
                    // every CancelCheckoutInit. When tokens are ignored, an empty list is passed
                    // instead.
                    tokens = (ignoreLockTokens) != 0 ? new ArrayList() : (ArrayList)getLockTokenInfo(cmsSession, userId);
                    first = 1;
                }

                // Dependants are reverted only when the entry was marked withDeps and the caller
                // asked to revert all files. Either flag alone is not enough.
                bool withDependants = ((CQFileCache)entry.getValue()).withDeps() && revertAllFile;
                // [Task 1.2] CANCEL CHECK OUT OPERATION AT A NODE
                CancelCheckoutInit cit = new CancelCheckoutInit(this, cmsSession, (string)entry.getKey(), withDependants,
                        revertUnchangedFile, userId, (java.util.List)tokens,
                        ignoreLockTokens != 0);
                ExecuteTask(cit);
            }
            CQConnectorUtil.WriteStringToLog("{CQCancelCheckoutAllNodes} Cancel Checkout File");
            exitExecutor();

            // [Task 3] Clean all lock tokens after cancel check out operation
            if ((ignoreLockTokens) == 0)
                RemoveToken(cmsSession, userId);


        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
        // If GetUserID or anything else throws, the error is logged only; no error message is set
        // here, unlike in the checkout method.
        return m_executor.GetTaskStatus();
    }

    #endregion

    #region - CQDownloadAllNodes

    // (4. Sync WC && CMS) WC to CMS	// Update WC to CMS
    // Input: NA
    // Output: NA

    public virtual bool CQDownloadAllNodes(string cmsSession)
    {

        CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} cmsSession " + cmsSession);
        // this will also init the m_executor and m_currentDir
        ClearOperationState(false);
        m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
        CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} getWorkingApplicationDir " + m_currentDir);
        try
        {
            string userId = MyHttpClient.GetUserID(cmsSession);
            CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} userId " + userId);
            initExecutor();

            CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Loop start...");
            // Unlike the checkout and cancel loops, this loop holds a lock on m_markNodePathMap
            // while it walks the entries.
            lock (m_markNodePathMap)
            {
                Iterator markedIterator = m_markNodePathMap.entrySet().iterator();
                while (markedIterator.hasNext())
                {
                    Map.Entry markedEntry = (Map.Entry)markedIterator.next();
                    CQFileCache cqFileCache = (CQFileCache)markedEntry.getValue();
                    CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} cqFileCahe " + cqFileCache.getFilePath());

                    if (cqFileCache.isVisited())
                    {
                        CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Already visited", cqFileCache.getFilePath());
                        continue; //donot act for those are already visited...
                    }
                    CQConnectorUtil.WriteStringToLog("MARKED ENTRIES: Now visiting",
                       cqFileCache.getFilePath());
                    bool isReadOnly = cqFileCache.isReadOnly();
                    cqFileCache.setVisited(true);
                    m_newNodePathSet.add((string)markedEntry.getKey());
                    CQConnectorUtil.WriteStringToLog("UNMARKED ENTRIES: new size is: " + m_newNodePathSet.size(), (string)markedEntry.getKey());
                    // Any backslashes in the key are changed to forward slashes before it is used
                    // as a repository path.
                    CQNode node = new CQNode(cmsSession, null, ((string)markedEntry.getKey()).Replace('\\', '/'), userId);
                    CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} downloadNodeAndDependents entry.getKey()" + (string)markedEntry.getKey() + " node " + node.getPath());
                    downloadNodeAndDependents(cmsSession, node, ((string)markedEntry.getKey()).Replace('\\', '/'), isReadOnly);
                    // The cyclic dependency map is cleared after each entry, so dependents seen
                    // for one node do not stop them being downloaded for the next.
                    ClearCyclicDependancyMap();
                }
            }
            exitExecutor();
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
        CQConnectorUtil.WriteStringToLog("{CQDownloadAllNodes} m_executor.GetTaskStatus() " + m_executor.GetTaskStatus());
        return m_executor.GetTaskStatus();
    }

    #endregion

    public static void DeleteLocalFile(string filename, string cmssesion)
    {
        try
        {
            CQConnectorUtil.deleteLocalFile(filename);
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
    }


    #region - QualityCheck

    // Called by CQ to find out if a nodes contents may be cutted and pasted
    // Input Node Path (String)
    // Output: Blocks Content Cutting - True else false
    public virtual bool CutIsNotAllowedOnNode(string cmsSession, string nodePath)
    {
        try
        {
            CQNode node = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            // A folder whose lookup throws reports false, which means a cut is allowed.
            return folderHasLockedNodes(cmsSession, node);
        }
        catch (System.Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e, nodePath);
        }

        return false;
    }

    #endregion

    #region - Status

    public virtual string GetErrorMessage()
    {
        // These read from m_executor, so they show the state of the most recent checkout, cancel
        // or download run.
        return m_executor.GetTaskMessage();
    }

    public virtual string GetErrorMessage(string nodeLocalPath)
    {
        return m_executor.GetTaskMessage(nodeLocalPath);
    }

    public virtual bool IsMissingFileListEmpty()
    {
        return m_executor.IsMissingFileListEmpty();
    }

    public virtual bool IsMissingFileListEmpty(string nodeLocalPath)
    {
        return m_executor.IsMissingFileListEmpty(nodeLocalPath);
    }

    #endregion

}
