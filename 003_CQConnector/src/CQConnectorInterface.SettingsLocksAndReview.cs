/*
 * Gathers connector settings, node lock and unlock, checkout-status checks, review-comment calls
 * and proxy setup, plus internal static accessors that let other classes reach this class's
 * private members. Most public methods only forward: to the shared m_executor, to static
 * CQConnectorUtil flags and messages, or to MyHttpClient, keyed by the cmsSession string. LockNode
 * gets a lock token and, unless CQShouldIgnoreLockTokens marks the call as quick, records the
 * token and writes the token file. UnlockNode reads that stored token back, unlocks with it, makes
 * the local file read-only and calls RemoveToken. Each review method first maps a local file path
 * to a CMS path and returns a default when none is found.
 */
using System;
using System.Xml.XPath;
using ikvm.extensions;
using org.w3c.dom;
using java.lang;
using java.util;
using java.io;
using java.util.concurrent;
using java.util.concurrent.atomic;
using javax.jcr;


public partial class CQConnectorInterface
{
        // Just in case there is a file in SCC which is not in CMS, don't want the
        // complete operation to fail.
        public virtual string GetMissingFileAlert()
        {
            return m_executor.GetMissingFileList();
        }

        /// <summary>
        /// Same query as the overload above, narrowed to one local path; the text comes straight
        /// from the shared executor's record.
        /// </summary>
        public virtual string GetMissingFileAlert(string nodeLocalPath)
        {
            return m_executor.GetMissingFileList(nodeLocalPath);
        }

        // tf file syntax
        // <nodeLocalPath, lockToken, owner, nodePath>
        private static string getTokenInfo(string cmsSession, string nodePath, string userID)
        {
            // Loads every stored token entry for this user, then picks the entry for nodePath. The
            // lookup can yield null when no entry matches, and UnlockNode treats that as having
            // nothing to release.
            var allList = readTokenInfo(cmsSession, userID);
            return getTokenInfoFromList(cmsSession, nodePath, allList);
        }

        public virtual void SetShowDamFilesOnly(bool value, string folders)
        {
            m_ShowDamFilesOnly = value;
            // A null or empty folder string leaves m_DamFolders null rather than an empty array.
            // Otherwise the string is split on commas without trimming, so "a, b" gives "a" and "
            // b".
            m_DamFolders = folders != null && !folders.isEmpty() ? folders.split(",") : null;
        }

        public virtual void SetSortChildren(bool value)
        {
            m_SortChildren = value;
        }

        public virtual void SetAllowedChar(int iAllowedChar, string allowedChars)
        {
            m_iAllowedChar = iAllowedChar;
            m_allowedChars = allowedChars;
        }

        public virtual bool GetNodeInternalErrorStatus()
        {
            // The executor reports an integer error code where zero means none, so true means no
            // internal error was recorded.
            return m_executor.GetInternalError() == 0;
        }

        public virtual bool GetNodeInternalErrorStatus(string localFilePath)
        {
            // Same zero-means-no-error test, but for the code the executor keeps for one local
            // file path.
            return m_executor.GetInternalError(localFilePath) == 0;
        }

        public virtual void SetNodeIsLockedMsg(string msg)
        {
            CQConnectorUtil.SetNodeIsLockedMessage(msg);
        }

        public virtual void SetLogging(bool value)
        {
            // Writes a static flag in CQConnectorUtil, so the setting reaches every connector
            // instance, not just this one.
            CQConnectorUtil.m_enableLogging = value;
        }

        public virtual void SetMaxThreads(int value)
        {
            CQConnectorUtil.WriteStackToLog(new StringBuilder("SETTING MAX THREADS VALUE TO: ").append(value)
                .toString());
            // Clamps the thread count to the range 1 to 100. For example, 0 becomes 1, 250 becomes
            // 100 and 8 stays 8.
            if (value < 1)
                MYTHREADS = 1;
            else if (value > 100)
                MYTHREADS = 100;
            else
                MYTHREADS = value;
        }

        public static string[] GetNewNodeSetAsStringList()
        {
            string[] nodePaths = null;
            try
            {
                // Copies the shared new-node set into a presized array, then logs each path.
                nodePaths = (string[]) m_newNodePathSet.toArray(new string[m_newNodePathSet.size()]);
                foreach (var path in nodePaths)
                {
                    CQConnectorUtil.WriteStringToLog(new StringBuilder("GetNewNodeSetAsStringList: ").append(path)
                        .append(" ").toString());
                }

                return nodePaths;
            }
            catch (System.Exception ex)
            {
                // On failure the exception is logged and its message stored. The method then
                // returns whatever nodePaths holds: null if the copy itself failed, or the full
                // array if only the logging failed.
                CQConnectorUtil.WriteStackToLog(ex);
                SetErrorMessage(ex.getMessage());
            }

            return nodePaths;
        }

        public virtual void SetNodeNameHasInvalidCharsMsg(string msg)
        {
            CQConnectorUtil.SetNodeNameHasInvalidCharsMsg(msg);
        }

        public virtual string CQGetMissingNodePath(string cmsSession, string nodePath, string depNodeName)
        {
            // Builds a fresh CQNode for the given path as the session's user, so its dependent
            // list is read for this call.
            var cqNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            var dependents = cqNode.getFmDependents().iterator();
            while (dependents.hasNext())
            {
                var dependent = (string) dependents.next();
                // This is a substring test, so the first dependent whose path contains depNodeName
                // and that is missing on the server is returned.
                if (dependent.Contains(depNodeName))
                {
                    // Resolves the dependent against the folder that holds nodePath. For
                    // "/content/docs/a.xml" the base is "/content/docs/". With no slash,
                    // lastIndexOf gives -1 and the base is the empty string.
                    var dependentPath = relativizeNodePath(nodePath.substring(0,
                                                               nodePath.lastIndexOf("/") + 1), dependent);
                    if (!MyHttpClient.PathExists(cmsSession, dependentPath)) return dependentPath;
                }
            }

            // Null means no matching dependent was found missing, including when the node has no
            // dependents at all.
            return null;
        }

        public virtual bool IsNodeIsCheckedOutByCurrentUser(string cmsSession, string nodePath)
        {
            CQConnectorUtil.WriteStringToLog(new StringBuilder("{IsNodeIsCheckedOutByCurrentUser} ")
            .append(cmsSession).append(" ").append(nodePath).toString());
            var cqNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            CQConnectorUtil.WriteStringToLog(new StringBuilder("{IsNodeIsCheckedOutByCurrentUser} node")
            .append(cqNode.getPath()).append(" is checkout value ").append(cqNode.isCheckedOutByCurrentUser()).toString());
            return cqNode.isCheckedOutByCurrentUser();
        }

        public virtual bool IsNodeIsCheckedOut(string cmsSession, string nodePath)
        {

            CQConnectorUtil.WriteStringToLog(new StringBuilder("{IsNodeIsCheckedOut} ")
                .append(cmsSession).append(" ").append(nodePath).toString());
            var cqNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));

            CQConnectorUtil.WriteStringToLog(new StringBuilder("{IsNodeIsCheckedOut} node")
                .append(cqNode.getPath()).append(" is checkout value ").append(cqNode.isCheckedOut()).toString());
            return cqNode.isCheckedOut();
        }

        public virtual void SetMissingFileMessage(string message)
        {
            m_missingFileMessage = message;
        }

        public virtual void SetExplicitLockUnlockMenus(bool value)
        {
            CQConnectorUtil.m_enableExplicitLockUnlockMenus = value;
        }

        public virtual bool LockNode(string cmsSession, string nodePath)
        {
            try
            {
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("LockNode :: Customisation")
                .append(cmsSession).append(" ").append(nodePath).toString());
                var userID = MyHttpClient.GetUserID(cmsSession);
                // The quick-operation flag decides two things: it is passed to lockNode, and it
                // decides whether the token is kept locally. In quick mode nothing is saved, so
                // UnlockNode later unlocks without a token.
                var isQuickOperation = CQShouldIgnoreLockTokens(cmsSession, nodePath);
                var lockToken = lockNode(cmsSession, nodePath, userID, isQuickOperation);
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("LockNode :: lockToken ")
                .append(lockToken).toString());
                // A null token means the lock was not obtained. The method then returns false
                // without setting an error message, unlike the exception path below.
                if (lockToken != null)
                {
                    if (!isQuickOperation)
                    {
                        // The token entry keeps the node path and its local file path, and the token
                        // file is written straight after so the token outlives this session.
                        appendLockToken(nodePath, lockToken, userID, CQNodeGetLocalFilePath(cmsSession, nodePath));
                        WriteTokenInfo(cmsSession, userID);
                    }
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is logged with the node path and its message stored for the
                // caller, and the method returns false.
                CQConnectorUtil.WriteStackToLog(ex, nodePath);
                SetErrorMessage(ex.getMessage());
            }
            return false;
        }

        public virtual bool UnlockNode(string cmsSession, string nodePath)
        {

            try
            {
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("UnlockNode :: nodePath ")
                .append(nodePath).toString());
                var userID = MyHttpClient.GetUserID(cmsSession);
                var isQuickOperation = CQShouldIgnoreLockTokens(cmsSession, nodePath);
                // Quick mode uses an empty list, so no stored token entries are read.
                var list = isQuickOperation ? new ArrayList() : getLockTokenInfo(cmsSession, userID);
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("UnlockNode :: tokens ")
                .append(CQConnectorUtil.ListToString((List) list)).toString());
                if (!isQuickOperation)
                {
                    
                        var lockToken = getTokenInfoFromList(cmsSession, nodePath, (List) list);
                        CQConnectorUtil.WriteStringToLog(new StringBuilder("UnlockNode :: getTokenInfoFromList ").append(lockToken).toString());
                        // Because of the short-circuit, unlockNode runs only when a stored token
                        // exists. A node locked without a recorded token therefore returns false
                        // here and is not unlocked.
                        if (lockToken != null
                            && unlockNode(cmsSession, nodePath, lockToken, isQuickOperation))
                        {
                            // The released token is added to the shared CQNodeToken list, the
                            // local file is made read-only, and then RemoveToken runs. RemoveToken
                            // takes only the session and user, so this list entry is the one place
                            // the call names the node being released.
                            CQNodeToken.GetNodeTokenList().add(new CQNodeToken(nodePath, lockToken, userID, 0L));
                            CQConnectorUtil.makeLocalFileReadOnly(CQNodeGetLocalFilePath(cmsSession, nodePath));
                            CQConnectorUtil.WriteStringToLog(new StringBuilder("UnlockNode :: makeLocalFileReadOnly ").append(m_currentDir).append(nodePath).toString());
                            RemoveToken(cmsSession, userID);
                            return true;
                        }
                }
                else if (unlockNode(cmsSession, nodePath, null, isQuickOperation))
                {
                    CQConnectorUtil.WriteStringToLog(new StringBuilder("UnlockNode :: makeLocalFileReadOnly ").append(m_currentDir).append(nodePath).toString());
                    CQConnectorUtil.makeLocalFileReadOnly(CQNodeGetLocalFilePath(cmsSession, nodePath));
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                CQConnectorUtil.WriteStackToLog(ex, nodePath);
                SetErrorMessage(ex.getMessage());
            }

            return false;
        }

        public virtual string CQNodeGetLocalFilePathViewOnly(string cmsSession, string nodePath)
        {
            // Joins the view-only application directory with the node path and turns every '/'
            // into '\'. For example, "D:\v" plus "/content/a.xml" gives "D:\v\content\a.xml".
            return (new StringBuilder().append(CQConnectorUtil.getViewOnlyApplicationDir(cmsSession)).append(nodePath))
                .toString().replace('/', '\\');
        }

        public virtual string CQGetReviewComments(string cmsSession, string filePath)
        {
            // An empty CMS path means the local file has no CMS counterpart, so no server call is
            // made and "" is returned.
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            if (cmsFilePathFromFilePath.Length != 0)
                return MyHttpClient.GetReviewComments(cmsSession, cmsFilePathFromFilePath);
            return "";
        }

        public virtual bool CQStartReviewComments(string cmsSession, string filePath)
        {
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            // The && short-circuit returns false without calling the server when no CMS path was
            // found. The three review methods below follow the same pattern.
            return cmsFilePathFromFilePath.Length != 0 && MyHttpClient.StartReviewComments(cmsSession, cmsFilePathFromFilePath);
        }

        public virtual bool CQAddReviewComment(string cmsSession, string filePath, string comment)
        {
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            return cmsFilePathFromFilePath.Length != 0 && MyHttpClient.AddReviewComment(cmsSession, cmsFilePathFromFilePath, comment);
        }

        public virtual bool CQAddReviewReply(string cmsSession, string filePath, string commentId, string reply)
        {
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            return cmsFilePathFromFilePath.Length != 0 && MyHttpClient.AddReviewReply(cmsSession, cmsFilePathFromFilePath, commentId, reply);
        }

        public virtual List CQGetSearchResults(string cmsSession, string path, string query)
        {
            return MyHttpClient.GetSearchResults(cmsSession, path, query);
        }

        public virtual int CQIsUnderReview(string cmsSession, string filePath)
        {
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            if (cmsFilePathFromFilePath.Length != 0)
                return MyHttpClient.IsUnderReview(cmsSession, cmsFilePathFromFilePath);
            // Returns 0 when the file has no CMS path; any other value comes directly from the
            // server query.
            return 0;
        }

        public virtual bool CQCommentStatusChange(string cmsSession, string filePath, string commentId, string status)
        {
            var cmsFilePathFromFilePath = getCmsFilePathFromFilePath(cmsSession, filePath);
            return cmsFilePathFromFilePath.Length != 0 && MyHttpClient.CommentStatusChange(cmsSession, cmsFilePathFromFilePath, commentId, status);
        }

        public virtual string CQGetServerURL(string cmsSession)
        {
            return MyHttpClient.GetServerURL(cmsSession);
        }

        /// <summary>
        /// Skips leading parts that are equal as strings, then compares the first differing part as
        /// an integer and returns its sign. For example, "1.2.10" against "1.2.9" stops at index 2
        /// and returns 1, since 10 &gt; 9. If one list runs out first, the longer one is greater:
        /// "1.2" against "1.2.0" returns -1. A non-numeric differing part makes Integer.valueOf
        /// throw.
        /// </summary>
        private static int versionCompare(string version1, string version2)
        {
            var parts1 = version1.split("\\.");
            var parts2 = version2.split("\\.");
            var p = 0;
            while (p < parts1.Length && p < parts2.Length && parts1[p].equals(parts2[p])) p++;
            if (p < parts1.Length && p < parts2.Length)
            {
                var comparison = Integer.valueOf(parts1[p]).compareTo(Integer.valueOf(parts2[p]));
                return Integer.signum(comparison);
            }
            return Integer.signum(parts1.Length - parts2.Length);
        }

        public virtual string GetCQApplicationDataDir()
        {
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("GetDefaultUserArea")
                .append(CQConnectorUtil.GetDefaultUserArea()).toString());
            return CQConnectorUtil.GetDefaultUserArea();
        }

        public virtual void SetupProxySettings(string proxyType, string server, string port)
        {
            try
            {
                // The banner marks the start of a session in the log before any proxy values are
                // checked.
                CQConnectorUtil.AlwaysWriteStringToLog(
                    "================================================================STARTING SESSION ================================================================================================");
                CQConnectorUtil.AlwaysWriteStringToLog("SetupProxySettings");
                CQConnectorUtil.AlwaysWriteStringToLog(proxyType);
                CQConnectorUtil.AlwaysWriteStringToLog(server);
                CQConnectorUtil.AlwaysWriteStringToLog(port);
                // A null or empty proxy type or server leaves the proxy unconfigured and returns
                // early. Only a null port is defaulted to "80"; an empty port is passed on as it
                // is.
                if (proxyType == null || server == null)
                {
                    CQConnectorUtil.WriteStringToLog("proxyType or server is null");
                    return;
                }
                if (proxyType.isEmpty() || server.isEmpty())
                {
                    CQConnectorUtil.WriteStringToLog("proxyType or server length =0");
                    return;
                }
                if (port == null)
                {
                    CQConnectorUtil.AlwaysWriteStringToLog("checking port");
                    port = "80";
                }
                CQConnectorUtil.AlwaysWriteStringToLog("SetupProxySettings");
                CQConnectorUtil.AlwaysWriteStringToLog(new StringBuilder("proxyType  ").append(proxyType).toString());
                CQConnectorUtil.AlwaysWriteStringToLog(new StringBuilder("server ").append(server).toString());
                CQConnectorUtil.AlwaysWriteStringToLog(new StringBuilder("port ").append(port).toString());
                MyHttpClient.SetProxyInfo(proxyType, server, port);
            }
            catch (System.Exception ex)
            {
                // Failures here are only logged; no error message is stored, unlike the lock and
                // unlock methods.
                CQConnectorUtil.WriteStackToLog(ex);
            }
        }

        /// <summary>
        /// This and the Access methods below are internal static gateways. They forward to private
        /// members of the given connector or expose static fields, so helper classes can reuse this
        /// class's logic and state.
        /// </summary>
        internal static string AccessCheckoutFiles(CQConnectorInterface connector, string cmsSession, CQNode node, string nodePath,
                          bool isReadOnly, string userId, bool checkoutWithDependents, bool ignoreLockTokens, bool hasContent)
        {
            return connector.checkoutFiles(cmsSession, node, nodePath, isReadOnly, userId, checkoutWithDependents, ignoreLockTokens, hasContent);
        }

        /// <summary>
        /// Returns the single static executor that also serves GetMissingFileAlert and
        /// GetNodeInternalErrorStatus, so results recorded through it are visible here.
        /// </summary>
        internal static CQExecutorService AccessExecutor()
        {
            return m_executor;
        }

        internal static bool AccessAllNodeCancelCheckout(CQConnectorInterface connector, string cmsSession, CQNode node, string nodePath,
                        string userId, bool withDependents, bool revertUnchangedFiles, List lockTokenList, bool ignoreLockTokens)
        {
            return connector.allNodeCancelCheckout(cmsSession, node, nodePath, userId, withDependents, revertUnchangedFiles, lockTokenList, ignoreLockTokens);
        }

        internal static bool AccessNodeTryCheckout(CQConnectorInterface connector, string cmsSession, CQNode node, string nodePath,
                        bool curDirIsViewOnly, string userId, string localFilePath, bool ignoreLockTokens)
        {
            return connector.NodeTryCheckout(cmsSession, node, nodePath, curDirIsViewOnly, userId, localFilePath, ignoreLockTokens);
        }

        /// <summary>
        /// Sets the static main-node path that upload code reads; it must be set before the upload
        /// tasks that rely on it run.
        /// </summary>
        internal static void AccessSetUploadMainNodePath(string nodePath)
        {
            m_uploadMainNodePath = nodePath;
        }

        internal static void AccessExecuteUploadTask(string cmsSession, CQNode parentNode, string newNodePath, string nodeName,
                        string localFilePath, string[] dependency, bool isMainNode, string baseFilePath)
        {
            executeUploadTask(cmsSession, parentNode, newNodePath, nodeName, localFilePath, dependency, isMainNode, baseFilePath);
        }

        internal static void AccessRemoveFilesFromCQ(CQConnectorInterface connector, string cmsSession, CQNode node, bool deleteDependents,
                        AtomicBoolean result)
        {
            connector.removeFilesFromCQ(cmsSession, node, deleteDependents, result);
        }

        internal static string AccessRelativizeNodePath(string basePath, string nodePath)
        {
            return CQConnectorInterface.relativizeNodePath(basePath, nodePath);
        }

        internal static bool AccessFileAlreadyProcessed(CQConnectorInterface connector, string path)
        {
            return connector.fileAlreadyProcessed(path);
        }

        /// <summary>
        /// Exposes the message stored by SetMissingFileMessage; it stays null until that setter has
        /// been called.
        /// </summary>
        internal static string AccessMissingFileMessage()
        {
            return m_missingFileMessage;
        }

        /// <summary>
        /// Returns the shared concurrent map itself rather than a copy, so changes made by the
        /// caller are seen by every user of the field.
        /// </summary>
        internal static ConcurrentHashMap AccessNodePathMapCheckCyclicDependencyDep()
        {
            return m_nodePathMapCheckCyclicDependencyDep;
        }

        internal static void AccessGetDependencyData(CQConnectorInterface connector, CQNode node, string cmsSession, Document document,
                        bool recursive, ConcurrentHashSet elements)
        {
            connector.getDependencyData(node, cmsSession, document, recursive, elements);
        }
}
