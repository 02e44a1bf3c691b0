/*
 * Holds the background tasks that CQConnectorInterface queues for checkout, version labelling,
 * deletion, dependency listing and upload. Each task passes a name to the CQTask base constructor
 * and keeps its arguments in fields. The tasks that show a RunInternal do their work there, mostly
 * by calling back into CQConnectorInterface. Callers hand in shared objects for the tasks to fill
 * or flag: an AtomicBoolean result, a ConcurrentHashSet of XML elements or of folder paths already
 * created, and an XML document. In the tasks that catch exceptions, a failure that maps to a Java
 * exception is logged and swallowed, so the task ends normally; any other failure is rethrown.
 */
using System;

using java.net;
using java.util;
using java.util.concurrent.atomic;
using IKVM.Runtime;

public partial class CQConnectorInterface : java.lang.Object
{
    internal partial class CQCheckoutTask : CQTask
    {
        private string cmsSession;
        private CQNode node;
        private bool isNodeDamAsset;
        private bool ignoreLockTokens;
        private string filePath;
        private bool curDirIsViewOnly;
        private bool checkoutWithDependents;

        internal CQConnectorInterface outer;

        /// <summary>
        /// Copies the checkout options into fields and passes the task name "Checkout" to CQTask.
        /// </summary>
        internal CQCheckoutTask(CQConnectorInterface aInstance, string cmssession, CQNode node, bool isnodedamasset, string filepath, bool curdirisviewonly, bool isrecursive, bool checkoutwithdependents, bool ignorelocktokens) : base("Checkout")
        {
            this.outer = aInstance;
            this.cmsSession = cmssession;
            this.node = node;
            this.isNodeDamAsset = isnodedamasset;
            this.filePath = filepath;
            this.curDirIsViewOnly = curdirisviewonly;
            this.checkoutWithDependents = checkoutwithdependents;
            this.ignoreLockTokens = ignorelocktokens;

        }
    }


    internal class AddVersionLabelTask : CQTask
    {

        private string nodePath;

        internal CQConnectorInterface outer;

        private string session;

        private string versionLabel;

        private bool ignoreLockTokens;

        internal AddVersionLabelTask(CQConnectorInterface owner, string path, string cmsSession, string label, bool ignoreLockTokens)
          : base("AddVersionLabelTask")
        {
            outer = owner;
            session = cmsSession;
            versionLabel = label;
            this.ignoreLockTokens = ignoreLockTokens;
            nodePath = path;
        }

        /// <summary>
        /// Forwards the captured session, path, label and lock-token flag to the owner's
        /// addVersionLabel.
        /// </summary>
        public override void RunInternal()
        {
            outer.addVersionLabel(session, nodePath, versionLabel, ignoreLockTokens);
        }
    }

    internal class DeleteDependentTask : CQTask
    {

        private string dependent;

        internal CQConnectorInterface outer;

        private string session;

        private CQNode parentNode;

        private bool removeDependents;

        /// <summary>
        /// Supplied by the caller and passed unchanged to AccessRemoveFilesFromCQ, so the result of
        /// this removal is reported through the caller's own object.
        /// </summary>
        private AtomicBoolean success;

        internal DeleteDependentTask(CQConnectorInterface owner, string dependentPath, string cmsSession, CQNode node, bool withDependents, AtomicBoolean result)
          : base("CQDeleteDependentTask")
        {
            outer = owner;
            session = cmsSession;
            parentNode = node;
            removeDependents = withDependents;
            success = result;
            dependent = dependentPath;
        }

        public override void RunInternal()
        {
            CQConnectorUtil.WriteStringToLog("DELETE NODE: Trying to get absolute path", dependent);
            // The dependent's node is built from its path and the parent node's user ID, with null
            // as the second argument.
            CQNode node = new CQNode(session, null, dependent, parentNode.getUserID());
            CQConnectorInterface.AccessRemoveFilesFromCQ(outer, session, node, removeDependents, success);
        }
    }

    internal class DeleteNodeTask : CQTask
    {

        private string nodePath;

        internal CQConnectorInterface outer;

        private string session;

        private string mainNodePath;

        /// <summary>
        /// Shared result flag from the caller; this task only ever sets it to false, never back to
        /// true.
        /// </summary>
        private AtomicBoolean success;

        internal DeleteNodeTask(CQConnectorInterface owner, string path, string cmsSession, string mainPath, AtomicBoolean result)
          : base("CQDeleteNodeTask")
        {
            outer = owner;
            session = cmsSession;
            mainNodePath = mainPath;
            success = result;
            nodePath = path;
        }

        public override void RunInternal()
        {
            // When Delete returns false, the flag is cleared only if the failed path is the main
            // node. A dependent that fails is listed as a missing file but leaves the result
            // unchanged.
            if (!MyHttpClient.Delete(session, nodePath))
            {
                // Java string equality here is exact and case-sensitive, so a main path that
                // differs only in case does not clear the flag.
                if (java.lang.String.instancehelper_equals(nodePath, (object)mainNodePath))
                    success.@set(false);
                AddToMissingFile(nodePath);
            }
        }
    }

    internal class UploadTask : CQTask
    {

        private string session;

        private CQNode parentNode;

        private string nodeName;

        private string localFilePath;

        private string[] dependency;

        private bool isMainNode;

        private string baseFilePath;

        internal UploadTask(string session, CQNode parentNode, string nodeName, string localFilePath, string[] dependency, bool isMainNode, string baseFilePath)
          : base("CQUploadTask")
        {
            CQConnectorUtil.WriteStringToLog("  {CQUploadTask} parentNode  nodeName localFilePath dependency baseFilePath " + parentNode + nodeName + localFilePath + java.lang.String.valueOf((object)dependency) + baseFilePath);
            this.session = session;
            this.parentNode = parentNode;
            this.nodeName = nodeName;
            this.localFilePath = localFilePath;
            this.dependency = dependency;
            this.isMainNode = isMainNode;
            this.baseFilePath = baseFilePath;
        }

        public override void RunInternal()
        {
            try
            {
                CQConnectorUtil.WriteStringToLog("  {RunInternal} CQUploadTask");
                // The target node path is the parent's path, a slash, then the node name. For
                // example, parent "/content/dam/a" and name "x.pdf" give "/content/dam/a/x.pdf".
                CQConnectorInterface.AccessExecuteUploadTask(this.session, this.parentNode, this.parentNode.getPath() + "/" + this.nodeName, this.nodeName, this.localFilePath, this.dependency, this.isMainNode, this.baseFilePath);
            }
            catch (Exception ex)
            {
                // MapException turns the .NET exception into a Java exception. A null result means
                // it cannot be mapped, and the exception is rethrown. Otherwise the stack trace is
                // logged and the task ends without error.
                java.lang.Exception mapped = ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.None);
                if (mapped == null)
                    throw;
                CQConnectorUtil.WriteStackToLog(CQConnectorInterface.getStackTrace(mapped));
            }
        }
    }

    internal class DependencyTask : CQTask
    {

        private string dependent;

        internal CQConnectorInterface outer;

        private string nodePath;

        private string session;

        private CQNode node;

        /// <summary>
        /// Used only as a factory for new "node" elements. This task adds them to the shared set,
        /// not to the document.
        /// </summary>
        private org.w3c.dom.Document document;

        /// <summary>
        /// Shared with the recursive calls, so all dependency elements end up in one set.
        /// </summary>
        private ConcurrentHashSet elements;

        private bool recursive;

        internal DependencyTask(CQConnectorInterface owner, string dependentName, string path, string cmsSession, CQNode curNode, org.w3c.dom.Document doc, ConcurrentHashSet elementSet, bool isRecursive)
          : base("DependencyTask")
        {
            outer = owner;
            nodePath = path;
            session = cmsSession;
            node = curNode;
            document = doc;
            elements = elementSet;
            recursive = isRecursive;
            dependent = dependentName;
        }

        public override void RunInternal()
        {
            try
            {
                // Takes the folder part of nodePath, including the trailing slash, and resolves
                // the dependent name against it. For "/content/a/b.indd" that folder is
                // "/content/a/". With no slash, LastIndexOf gives -1 and the folder is the empty
                // string.
                string childPath = CQConnectorInterface.AccessRelativizeNodePath(this.nodePath.Substring(0, this.nodePath.LastIndexOf("/") + 1), this.dependent);
                CQConnectorUtil.WriteStringToLog("  {getDependencyData} Get Child Path", childPath);
                // Paths the owner has already processed get no element and no recursion.
                if (!CQConnectorInterface.AccessFileAlreadyProcessed(this.outer, childPath))
                {
                    CQNode curdependentnode = new CQNode(this.session, null, childPath, this.node.getUserID());
                    org.w3c.dom.Element element = this.document.createElement("node");
                    // The name is the last path segment, or the dependent name as given when the
                    // resolved path has no slash.
                    if (childPath.Contains("/"))
                    {
                        element.setAttribute("name", childPath.Substring(childPath.LastIndexOf('/') + 1));
                    }
                    else
                    {
                        element.setAttribute("name", this.dependent);
                    }
                    // A missing node still gets an element, but its server path holds the
                    // missing-file message instead of a path.
                    if (curdependentnode.exists())
                    {
                        element.setAttribute("serverpath", childPath);
                    }
                    else
                    {
                        element.setAttribute("serverpath", CQConnectorInterface.AccessMissingFileMessage());
                    }
                    // Only the version attribute differs between the two branches: "Latest" for
                    // versionable nodes, empty otherwise. The creation date is read in both.
                    if (curdependentnode.isVersionable())
                    {
                        element.setAttribute("version", "Latest");
                        CQConnectorUtil.WriteStringToLog("  {getDependencyData} Get Version jcr:created", childPath);
                        element.setAttribute("createdon", curdependentnode.getCreated());
                        CQConnectorUtil.WriteStringToLog("  {getDependencyData} Get Version jcr:created", childPath, true);
                    }
                    else
                    {
                        element.setAttribute("version", "");
                        CQConnectorUtil.WriteStringToLog("  {getDependencyData} Get Version jcr:created", childPath);
                        element.setAttribute("createdon", curdependentnode.getCreated());
                        CQConnectorUtil.WriteStringToLog("  {getDependencyData} Get Version jcr:created", childPath, true);
                    }
                    if (curdependentnode.isCheckedOut())
                    {
                        element.setAttribute("ischeckedout", "True");
                    }
                    else
                    {
                        element.setAttribute("ischeckedout", "False");
                    }
                    // The type is the text after the last dot. "img.png" has its dot at 3 and
                    // length 7, so Substring(4, 3) gives "png". With no dot the index is -1 and
                    // the whole name is returned.
                    int dotIndex = this.dependent.LastIndexOf(".");
                    string fileType = this.dependent.Substring(dotIndex + 1, this.dependent.Length - dotIndex - 1);
                    // A file type is reported only for nodes that exist. A missing node gets an
                    // empty type, just as its server path gets the missing-file message.
                    if (curdependentnode.exists())
                    {
                        element.setAttribute("filetype", fileType);
                    }
                    else
                    {
                        element.setAttribute("filetype", "");
                    }
                    if (curdependentnode.isCheckedOutByCurrentUser())
                    {
                        element.setAttribute("isCheckedOutByCurrentUser", "True");
                    }
                    else
                    {
                        element.setAttribute("isCheckedOutByCurrentUser", "False");
                    }
                    // Always reported as the latest version, whatever the node's version state.
                    element.setAttribute("isLatestVersion", "True");
                    CQConnectorUtil.WriteStringToLog("  {getDependencyData} Add Elems", childPath);
                    this.elements.add(element);
                    CQConnectorUtil.WriteStringToLog("  {getDependencyData} Add Elems", childPath, true);
                    // A path already in the cyclic-dependency map only has its count raised by one
                    // and is not followed again. This is what keeps circular dependencies from
                    // recursing forever. A new path is followed only when the task is recursive.
                    if (CQConnectorInterface.AccessNodePathMapCheckCyclicDependencyDep().containsKey(childPath))
                    {
                        CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}keyy is already present in the map" + childPath);
                        CQConnectorInterface.AccessNodePathMapCheckCyclicDependencyDep().put(childPath, java.lang.Integer.valueOf(((java.lang.Integer)CQConnectorInterface.AccessNodePathMapCheckCyclicDependencyDep().get(childPath)).intValue() + 1));
                        CQConnectorUtil.WriteStringToLog("{downloadNodeAndDependents}" + CQConnectorInterface.AccessNodePathMapCheckCyclicDependencyDep().get(childPath));
                    }
                    else if (this.recursive)
                    {
                        CQConnectorInterface.AccessGetDependencyData(this.outer, curdependentnode, this.session, this.document, this.recursive, this.elements);
                    }
                }
            }
            catch (Exception ex)
            {
                // Non-mappable exceptions are rethrown. Mappable ones are logged as the original
                // .NET exception, and the task ends normally.
                if (ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) == null)
                    throw;
                CQConnectorUtil.WriteStackToLog(ex);
            }
        }
    }

    internal class FileUploadWrapperTask : CQTask
    {

        private CQFileNode fileNode;

        internal CQConnectorInterface outer;

        private string parentNodePath;

        private string mainFilePath;

        private string customPath;

        /// <summary>
        /// Folder paths already ensured on the server, shared across tasks so that EnsureExist runs
        /// once per folder.
        /// </summary>
        private ConcurrentHashSet createdPaths;

        private string session;

        private CQNode parentNode;

        private string userId;

        internal FileUploadWrapperTask(CQConnectorInterface owner, CQFileNode file, string parentPath, string mainFile, string missingFileCustomPath, ConcurrentHashSet existingPaths, string cmsSession, CQNode node, string user)
          : base("FileUploadWrapperTask")
        {
            outer = owner;
            parentNodePath = parentPath;
            mainFilePath = mainFile;
            customPath = missingFileCustomPath;
            createdPaths = existingPaths;
            session = cmsSession;
            parentNode = node;
            userId = user;
            fileNode = file;
        }

        /// <summary>
        /// A non-empty custom path selects the two-argument AddToMissingFile. Null or empty uses
        /// the path alone.
        /// </summary>
        internal virtual void AddToMissingFileWrapper(string path, string customPath)
        {
            if (customPath != null && !java.lang.String.instancehelper_isEmpty(customPath))
            {
                CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:AddToMissingFile " + path + " " + customPath);
                CQConnectorInterface.AddToMissingFile(path, customPath);
            }
            else
            {
                CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:AddToMissingFile localPath" + path);
                CQConnectorInterface.AddToMissingFile(path);
            }
        }

        public override void RunInternal()
        {
            try
            {
                CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:RunInternal");
                string curParentNodePath = this.parentNodePath;
                // A file counts as the main file only when its path equals the main file path,
                // ignoring case.
                bool isMainNode = java.lang.String.instancehelper_equalsIgnoreCase(this.mainFilePath, fileNode.getFile());
                CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:curParentNodePath " + curParentNodePath + " isMainNode " + (isMainNode ? "true" : "false"));
                // '%' is escaped before '+', so the '%' in the later "%2b" is not escaped again.
                // "a+b%c" becomes "a+b%25c", then "a%2bb%25c". The later URLDecoder.decode
                // restores the original, where an unescaped '+' would have decoded to a space.
                string escapedFilePath = fileNode.getFile().Replace("%", "%25");
                string localFilePath = escapedFilePath.Replace("+", "%2b");
                CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:localFilePath " + localFilePath);
                if (!isMainNode)
                {
                    string parentDirToken = "../";
                    // The main file's path is escaped the same way, so a shared folder with '%' or
                    // '+' in its name matches.
                    string relNodePath = CQConnectorUtil.getRelativePath(localFilePath, this.mainFilePath.Replace("%", "%25").Replace("+", "%2b"), "\\");
                    CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:relNodePath " + relNodePath);
                    // A file with no relative path to the main file is reported missing and not
                    // uploaded.
                    if (relNodePath == null || java.lang.String.instancehelper_isEmpty(relNodePath))
                    {
                        this.AddToMissingFileWrapper(localFilePath, customPath);
                        return;
                    }
                    relNodePath = relNodePath.Replace('\\', '/');
                    // Each "../" removes the last segment of the parent path and the first "../"
                    // from the relative path. For parent "/content/dam/proj" and
                    // "../links/img.png", this gives "/content/dam" and "links/img.png".
                    while (relNodePath.Contains(parentDirToken))
                    {
                        if (curParentNodePath.Contains("/"))
                        {
                            curParentNodePath = curParentNodePath.Substring(0, curParentNodePath.LastIndexOf('/'));
                            relNodePath = relNodePath.Substring(relNodePath.IndexOf(parentDirToken) + parentDirToken.Length);
                        }
                        else
                        {
                            // The relative path climbs above the top of the parent path, so there
                            // is no target folder and the file falls to the missing-file branch
                            // below.
                            curParentNodePath = null;
                            break;
                        }
                    }
                    if (curParentNodePath != null)
                    {
                        string fullNodePath = curParentNodePath + "/" + relNodePath;
                        // Drops the last segment of the joined path. In the example,
                        // "/content/dam/links/img.png" becomes the folder "/content/dam/links".
                        curParentNodePath = fullNodePath.Substring(0, fullNodePath.LastIndexOf('/'));
                        CQConnectorUtil.WriteStringToLog("CHECKING: " + curParentNodePath);
                        if (!this.createdPaths.contains(curParentNodePath))
                        {
                            // EnsureExist's return value replaces the path, and only a non-null
                            // result is recorded. A null result reaches the missing-file check
                            // below.
                            curParentNodePath = CQConnectorInterface.EnsureExist(this.session, this.parentNode.isDamAsset(), curParentNodePath);
                            if (curParentNodePath != null)
                            {
                                CQConnectorUtil.WriteStringToLog("ADDING: " + curParentNodePath);
                                this.createdPaths.add(curParentNodePath);
                            }
                        }
                    }
                }
                if (curParentNodePath == null || java.lang.String.instancehelper_isEmpty(curParentNodePath))
                {
                    this.AddToMissingFileWrapper(localFilePath, customPath);
                    return;
                }
                // The main file keeps the original parent path, so it reuses the caller's parent
                // node. Other files get a node built for the resolved folder.
                CQNode targetParentNode = java.lang.String.instancehelper_equals(curParentNodePath, (object)this.parentNodePath) ? this.parentNode : new CQNode(this.session, null, curParentNodePath, this.userId);
                // The name is taken from the escaped path, before decoding, so it keeps any "%25"
                // and "%2b" sequences.
                string fileName = localFilePath.Substring(localFilePath.LastIndexOf('\\') + 1);
                string[] dependents = (string[])fileNode.getDependents().toArray(new string[fileNode.getDependents().size()]);
                if (CQConnectorUtil.DEBUGLOGGING)
                {
                    string dependentsList = Arrays.toString(dependents);
                    CQConnectorUtil.WriteStringToLog("dependents list: " + dependentsList);
                    CQConnectorUtil.WriteStringToLog("local file path: " + localFilePath);
                }
                localFilePath = URLDecoder.decode(localFilePath, "UTF-8");
                string currentNodePathInCQ = targetParentNode.getPath() + "/" + fileName;
                CQConnectorUtil.WriteStringToLog("currentNodePathInCQ: " + currentNodePathInCQ);
                CQNode currentNode = new CQNode(this.session, null, currentNodePathInCQ, targetParentNode.getUserID());
                // A node that exists and is checked out by another user is not overwritten. Its
                // path, with the locked message appended, goes on the missing-file list.
                if (currentNode.exists() && currentNode.isCheckedOut() && !currentNode.isCheckedOutByCurrentUser())
                {
                    this.AddToMissingFileWrapper(currentNodePathInCQ + CQConnectorUtil.GetNodeIsLockedMessage(), this.customPath);
                    return;
                }
                CQConnectorUtil.WriteStringToLog("  {UploadAllNodes} Upload file", localFilePath);
                bool uploaded = CQConnectorInterface.uploadSingleNode(this.session, targetParentNode, localFilePath, fileName, dependents, this.userId, isMainNode, this.customPath);
                CQConnectorUtil.WriteStringToLog("  {UploadAllNodes} Upload file", localFilePath, true);
                // The main node's server path is recorded only when its upload succeeded.
                if (uploaded && isMainNode)
                    CQConnectorInterface.AccessSetUploadMainNodePath(currentNode.getPath());
            }
            catch (Exception ex)
            {
                // Mappable failures are logged along with the file being uploaded, and the task
                // ends normally. Others are rethrown.
                java.lang.Exception mapped = ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.None);
                if (mapped == null)
                    throw;
                CQConnectorUtil.WriteStackToLog(mapped, this.fileNode.getFile());
            }
        }
    }
}
