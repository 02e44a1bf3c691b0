/*
 * Checks in or uploads one local file as a CQTask named "CheckinOrUploadTask". RunInternal escapes
 * the file path, resolves it against curDirPath and builds a CQNode from the forward-slash
 * relative path. If the node does not exist, it makes sure the parent path exists and uploads the
 * file under it as a new child. Otherwise it checks the file in when the current user holds the
 * checkout or the lock menu is disabled; if not, it may add the file to the missing-file list.
 * Failures are logged and passed to SetErrorMessage.
 */
using System;

public class CheckinOrUploadTask : CQTask
{
    private string cmsSession;

    private string versionLabel;

    private CQFileNode fileNode;

    private string userId;

    private string curDirPath;

    private bool isDAM;

    private bool ignoreLockTokens;

    private java.util.List lockTokenInfos;

    public CheckinOrUploadTask(string cmsSession, CQFileNode file, string versionLabel, string userId, string curDirPath, bool isDAM, java.util.List lockTokenInfos, bool ignoreLockTokens) : 
        base("CheckinOrUploadTask")
    {
        this.cmsSession = cmsSession;
        this.fileNode = file;
        this.versionLabel = versionLabel;
        this.userId = userId;
        this.curDirPath = curDirPath;
        this.isDAM = isDAM;
        this.lockTokenInfos = lockTokenInfos;
        this.ignoreLockTokens = ignoreLockTokens;
    }

    public override void RunInternal()
    {
        string localFilePath = null;
        try
        {
            // '%' is escaped before '+' so the "%2b" added second is not escaped again. For
            // example, "a+b%.txt" becomes "a+b%25.txt" and then "a%2bb%25.txt".
            localFilePath = java.lang.String.instancehelper_replaceAll(
                java.lang.String.instancehelper_replaceAll(this.fileNode.getFile(), "%", "%25"), "\\+",
                "%2b");
            global::CQConnectorUtil.WriteStringToLog("localFilePath: " + localFilePath);
            string nodePath = global::CQConnectorUtil.getRelativePath(localFilePath,
                this.curDirPath, "\\");
            global::CQConnectorUtil.WriteStringToLog("CHECKIN getRelativePath: " + nodePath);
            // A null or empty relative path, or one starting with "..", means the file lies
            // outside curDirPath. It is recorded as missing and the task stops there.
            if (nodePath == null || java.lang.String.instancehelper_isEmpty(nodePath) ||
                java.lang.String.instancehelper_startsWith(nodePath, ".."))
            {
                global::CQConnectorUtil.WriteStringToLog("CHECKIN nodePath empty: ");
                global::CQConnectorInterface.AddToMissingFile("Checkin failed (Cannot resolve node): " +
                                                localFilePath);
                return;
            }

            // Separators must be '/' here, because the parent and name split below searches for
            // character 47, which is '/'.
            nodePath = java.lang.String.instancehelper_replace(nodePath, '\\', '/');
            CQNode cqNode = new CQNode(this.cmsSession, null, nodePath, this.userId);
            global::CQConnectorUtil.WriteStringToLog("CHECKIN got cq node: ");
            if (!cqNode.exists())
            {
                global::CQConnectorUtil.WriteStringToLog("CHECKIN got cq node: this is upload");
                // The parent is everything before the last '/', so "content/site/a.txt" gives
                // "content/site". A path with no '/' makes substring(0, -1) throw, and the
                // StringIndexOutOfBoundsException handler below catches it.
                string parentPath = global::CQConnectorInterface.EnsureExist(
                    this.cmsSession, this.isDAM,
                    java.lang.String.instancehelper_substring(nodePath, 0,
                        java.lang.String.instancehelper_lastIndexOf(nodePath, 47)));
                global::CQConnectorUtil.WriteStringToLog("CHECKIN got cq node: this is parent" + parentPath);
                // A null parent only gets the log line above, and nothing is uploaded.
                if (parentPath != null)
                {
                    cqNode.setComment(this.versionLabel);
                    CQNode parentNode = new CQNode(this.cmsSession, null, parentPath, this.userId);
                    // The text after the last '/' becomes the new node's name, so
                    // "content/site/a.txt" gives "a.txt".
                    string nodeName = java.lang.String.instancehelper_substring(nodePath,
                        java.lang.String.instancehelper_lastIndexOf(nodePath, 47) + 1);
                    global::CQConnectorUtil.WriteStringToLog("  {uploadAllNodesContent} upload single file", localFilePath);
                    global::CQConnectorInterface.uploadSingleNode(this.cmsSession, parentNode, localFilePath,
                        nodeName, null, this.userId, false, null);
                    global::CQConnectorUtil.WriteStringToLog("  {uploadAllNodesContent} upload single file", localFilePath, true);
                }
            }
            else
            {
                global::CQConnectorUtil.WriteStringToLog("CHECKIN got cq node: this is checkin");
                if (cqNode.isCheckedOutByCurrentUser() ||
                    global::CQConnectorUtil.IsLockUnLockMenuDisabled())
                {
                    // The dependents list is copied into a string array, the form ExecuteCheckin
                    // takes.
                    string[] dependents =
                        (string[])this.fileNode.getDependents().toArray(
                            new string[this.fileNode.getDependents().size()]);
                    // Decoding reverses the escaping at the top, so ExecuteCheckin gets the real
                    // file name. Without that escaping, URLDecoder would turn a literal '+' into a
                    // space.
                    localFilePath = java.net.URLDecoder.decode(localFilePath, "UTF-8");
                    global::CQConnectorUtil.WriteStringToLog("  {uploadAllNodesContent} Upload Content", nodePath);
                    // ExecuteCheckin reports its own failures; anything else it throws is logged
                    // here, and the closing log line still runs.
                    try
                    {
                        global::CQConnectorInterface.ExecuteCheckin(this.cmsSession, cqNode, localFilePath,
                            cqNode.getPath(), this.versionLabel, dependents, this.lockTokenInfos,
                            this.ignoreLockTokens);
                    }
                    catch (Exception checkinEx)
                    {
                        global::CQConnectorUtil.WriteStackToLog(checkinEx);
                    }
                    global::CQConnectorUtil.WriteStringToLog("  {uploadAllNodesContent} Upload Content", nodePath, true);
                }
                else if (cqNode.isCheckedOut())
                {
                    global::CQConnectorUtil.WriteStringToLog(" user is not the owner add to missing file", localFilePath);
                    // Both branches only log unless GetCheckInWithDep returns true; then the file
                    // is also added to the missing-file list.
                    if (global::CQConnectorUtil.GetCheckInWithDep())
                    {
                        global::CQConnectorInterface.AddToMissingFile(localFilePath);
                    }
                }
                else if (!cqNode.isCheckedOut())
                {
                    global::CQConnectorUtil.WriteStringToLog("File is not checked out anymore", localFilePath);
                    if (global::CQConnectorUtil.GetCheckInWithDep())
                    {
                        global::CQConnectorInterface.AddToMissingFile(localFilePath);
                    }
                }
            }
        }
        catch (java.lang.StringIndexOutOfBoundsException)
        {
            // This is reached when the relative path has no '/', so no parent and name can be
            // split off. String.valueOf shows "null" if the path was never assigned.
            global::CQConnectorInterface.SetErrorMessage(java.lang.String.valueOf((object)localFilePath) + " cannot be resolved.");
        }
        catch (Exception ex2)
        {
            global::CQConnectorUtil.WriteStackToLog(ex2);
            // Any other failure keeps its stack trace in the log, and only its message goes to
            // SetErrorMessage.
            global::CQConnectorInterface.SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex2));
        }
    }
}
