/*
 * Holds the node-type and folder checks, node-name validation, folder creation, upload dispatch
 * and executor lifecycle for the CQ connector. uploadAllNodes hands each existing local file to
 * the shared m_executor as a FileUploadWrapperTask and records files that are not on disk.
 * exitExecutor waits for CQTask's concurrent-task counter to reach zero before shutting the
 * executor down, so it belongs after all uploads are queued, and initExecutor prepares the
 * executor again. ClearOperationState resets the per-operation maps, sets and token lists that
 * these steps fill. Name checks rely on the static m_iAllowedChar bit mask and the m_allowedChars
 * list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using java.util.concurrent;
using java.util;
using javax.jcr;
using System.IO;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

public partial class CQConnectorInterface : java.lang.Object {


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsNodeDamAsset(String nodeType) {

        try {

            // Returns true only when the repository flag is set and the type equals DAM_ASSET, so
            // outside CQ mode every type gives false.
            if(m_RepositoryIsCQ && nodeType != null && nodeType.Equals(DAM_ASSET)){
               return true;
            }

        } catch( Exception e ) { CQConnectorUtil.WriteStackToLog(CQConnectorInterface.getStackTrace(e));} 


        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsValidFileNodeType(String nodeType) {

         try {

            // In CQ mode the method returns from this block whatever the type is, so the second
            // block runs only when m_RepositoryIsCQ is false or nodeType is null.
            if ((m_RepositoryIsCQ && nodeType != null)){
                if (nodeType.Equals(NT_FILE) || nodeType.Equals(DAM_ASSET)) {
                   return true;
                }
                return false;
            }

         }catch( Exception e ) { CQConnectorUtil.WriteStackToLog(CQConnectorInterface.getStackTrace(e)); return false; } 

         try {

            // Outside CQ mode only NT_FILE counts as a file node, and a null type falls through to
            // false.
            if ((nodeType != null && nodeType.Equals(NT_FILE))){
                return true;
            }

         }catch( Exception e ) { CQConnectorUtil.WriteStackToLog(CQConnectorInterface.getStackTrace(e));} 
        

        return false;
    }


    private bool showDamFileOnly() {

        return m_ShowDamFilesOnly;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool isDamFolder(String path, String folderType, bool isDam) {

        bool is_dam_folder = true;

        try {

            // The && binds only to the last test: the type check fails when folderType is null, or
            // when it matches none of the three folder types and isDam is false. For example,
            // folderType "x" with isDam true still passes.
            if (folderType == null || (!folderType.Equals(CQConnectorInterface.SLING_FOLDER) && !folderType.Equals(CQConnectorInterface.SLING_ORDERED_FOLDER) && !folderType.Equals(CQConnectorInterface.NT_FOLDER) && isDam == false)) {
                is_dam_folder = false;
            }

            // With no configured DAM folders, any folder that passes the type check is accepted.
            if (is_dam_folder && m_DamFolders != null && m_DamFolders.Length > 0) {

                int isValidDamFolder = 0;
                for (int i = 0; i < m_DamFolders.Length; i++) {
                    String damFolder = m_DamFolders[i].Trim();

                    // A match in either direction is enough: a configured folder longer than path
                    // that contains it, or a path that contains the configured folder. For
                    // example, path "/content/dam/a/b" with the entry "/content/dam/a" matches.
                    // Once set, the flag is never reset by later entries.
                    if (damFolder.Length > path.Length && damFolder.Contains(path)) {
                        isValidDamFolder = 1;
                        continue;
                    }

                    if (damFolder.Length <= path.Length && path.Contains(damFolder)) {
                        isValidDamFolder = 1;
                        continue;
                    }
                }

                if (isValidDamFolder == 0) {
                    is_dam_folder = false;
                }
            }

        } catch( Exception e ) { CQConnectorUtil.WriteStackToLog(CQConnectorInterface.getStackTrace(e));} 


        return is_dam_folder;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private String generateUniqueXmlFileName(String folderPath) {

        int xmlNameQuery = 0;
        String xmlFilePath = "";
        // Retries until the generated name is not on disk. Each pass reads the clock again, so the
        // millisecond part of "folder\\<GMT text without spaces or colons>_<millis>.xml" changes
        // once time moves on.
        while (xmlNameQuery == 0) {

            long currentTimeMillis = java.lang.System.currentTimeMillis();
            String currentTime = new java.util.Date().toGMTString();
            currentTime = currentTime.Replace(" ", "");
            currentTime = currentTime.Replace(":", "");
            xmlFilePath = folderPath + "\\" + currentTime + "_" + currentTimeMillis + ".xml";
            CQConnectorUtil.WriteStringToLog(xmlFilePath);

            java.io.File xmlFile = new java.io.File(xmlFilePath);

            if (!xmlFile.exists()) {
                xmlNameQuery = 1;
            }
        }

        return xmlFilePath;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool checkIfNodeNameIsValid(String nodeName, bool hasExtension) {

        String tempNodeName = nodeName;

        // Only the part before the last dot is checked, so "my-file.pdf" is validated as
        // "my-file".
        if (hasExtension && nodeName.Contains(".")) {
            tempNodeName = nodeName.Substring(0, nodeName.LastIndexOf("."));
        }

        // m_iAllowedChar works as a bit mask. A value of 1 or less, or bit 1 set, accepts any
        // name. If bit 2 is also clear (for example, 4), the method skips the loop and still
        // returns true.
        if (m_iAllowedChar <= 1 || (m_iAllowedChar & 1) == 1) {
            return true;
        }

        if ((m_iAllowedChar & 2) == 2) {

            for (int k = 0; k < tempNodeName.Length; k++) {

                int valToValidate = tempNodeName[k];

                // The ASCII ranges a–z, A–Z and 0–9 always pass without consulting the list.
                if ((valToValidate >= 97 && valToValidate <= 122) ||
                    (valToValidate >= 65 && valToValidate <= 90) ||
                    (valToValidate >= 48 && valToValidate <= 57)) {

                    continue;
                }

                // Any other character must appear in m_allowedChars, and with no list it rejects
                // the name at once. For example, "my-file" passes only if '-' is in the list.
                if (m_allowedChars != null && m_allowedChars.Length > 0) {
                    bool isValValid = false;
                    for (int j = 0; j < m_allowedChars.Length; j++) {

                        if (valToValidate == m_allowedChars[j]) {
                            isValValid = true;
                            break;
                        }
                    }
                    if (isValValid == false) {
                        return false;
                    }
                } else {
                    return false;
                }

            }
        }

        return true;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void nodeInternalError() {

        // Forwards the internal-error signal to the shared executor.
        m_executor.InternalError();

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static String addFolderName(String sessionId, CQNode parentNode, String folderName, bool skipExistingCheck) {

        String cmsObjectPath = parentNode.getPath() + "/" + folderName;
        CQConnectorUtil.WriteStringToLog("{addFolderName}: cmsObjectPath" + cmsObjectPath);

        try {
            if (ObjectExtensions.IsNull(folderName) || folderName.Trim().Length == 0) {
                CQConnectorUtil.WriteStringToLog("{addFolderName}: folder name empty");
                return null;
            }

            //part to know if folder already exists
            CQNode cqNode = null;
            // The lookup can be skipped. When the node already exists, its path is returned and no
            // creation request is sent.
            if (!skipExistingCheck) {
                cqNode = new CQNode(sessionId, null, cmsObjectPath, MyHttpClient.GetUserID(sessionId));

                CQConnectorUtil.WriteStringToLog("  {addFolderName} Folder already exists", folderName);

                if (cqNode.exists()) {
                    return cqNode.getPath();
                }

            }

            /* if we are here it means the node doesnt exist or was not checked */
            CQConnectorUtil.WriteStringToLog("  {addFolderName} Trying to create folder", folderName);
            // The parent's DAM flag is passed to CreateFolder. On failure, an add_node permission
            // check picks between the access-denied message and the generic one, and null is
            // returned.
            if (!MyHttpClient.CreateFolder(sessionId, parentNode.getPath(), folderName, parentNode.isDamAsset())) {
                if (!checkPermission(sessionId, parentNode.getPath(), "add_node")) {
                    SetErrorMessage("Creation failed : " + folderName + " (Access denied in " + parentNode.getPath() + ")");
                } else {

                    SetErrorMessage("Creation failed: " + folderName);
                }
                return null;
            }

            CQConnectorUtil.WriteStringToLog("  {addFolder} Folder created", folderName);
            CQConnectorUtil.WriteStringToLog("{addFolderName}:return value " + cmsObjectPath);
            return cmsObjectPath;
        } catch (Exception e) {
            // Exceptions are logged with the target path, and their message becomes the error
            // message before the method returns null.
            CQConnectorUtil.WriteStackToLog(e, cmsObjectPath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(e));
        }
        return null;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearOperationState(bool clearReentrantData) {
        CQConnectorUtil.WriteStringToLog("CLEARED DATA");
        // Resets per-operation state: the internal-error flag, counts, the set of new node paths,
        // the property map, the main upload path, the node token list and the log stack. Reentrant
        // data is cleared only on request.
        setInternalError(0);
        clearCountMap();
        m_newNodePathSet.clear();
        m_propertyMap.clear();
        if (clearReentrantData) {
            ClearRenterantData();
        }
        m_uploadMainNodePath = null;
        CQNodeToken.ClearNodeTokenList();
        CQConnectorUtil.ClearLogStack();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void initExecutor() {
        // Prepares the shared executor. exitExecutor is the matching teardown.
        m_executor.initCQExecutor();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void uploadAllNodes(String sessionId, CQNode parentNode, ArrayList fileNodes, String baseFilePath) {
        CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:parentNode " + parentNode);
        CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:list of files " + CQConnectorUtil.ArrayListToStringNode(fileNodes));
        CQConnectorUtil.WriteStringToLog("{uploadAllNodes}:baseFilePath " + baseFilePath);

        // An empty list returns before the first element is read.
        if (fileNodes.size() == 0) {
            return;
        }

        // The first file's path is given to every task as fileToReach. pathSet starts with the
        // parent path and is shared by all tasks, which run concurrently, so it needs a concurrent
        // set.
        String fileToReach = ((CQFileNode)fileNodes.get(0)).getFile();
        String mainCmsObjectPath = parentNode.getPath();
        String cqUserId = parentNode.getUserID();

        ConcurrentHashSet pathSet = new ConcurrentHashSet();
        pathSet.add(mainCmsObjectPath);
        Iterator iterator = fileNodes.iterator();
        while (iterator.hasNext()) {
            CQFileNode fileNode = (CQFileNode)iterator.next();
            String file = fileNode.getFile();
            // Existence is checked when the task is queued. A missing file is recorded relative to
            // baseFilePath when one is given, otherwise by its own path.
            if (new java.io.File(file).exists()) {
                ExecuteTask(new FileUploadWrapperTask(this, fileNode, mainCmsObjectPath, fileToReach, baseFilePath, pathSet, sessionId, parentNode, cqUserId));
            } else {
                CQConnectorUtil.WriteStringToLog("  {UploadAllNodes} File doesn't exists: ", file);
                if (baseFilePath != null && baseFilePath.Length > 0) {
                    AddToMissingFile(file, baseFilePath);
                } else {
                    AddToMissingFile(file);
                }
            }
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void exitExecutor() {

        // Polls every 10 ms until no CQTask is running, so the shutdown below does not cut off
        // queued uploads. Interrupts are swallowed, so the wait continues.
        while (CQTask.getConcurrentTasks().get() > 0) {
            try {
                java.lang.Thread.sleep(10);
            } catch (java.lang.InterruptedException) {
            }
        }

        // After shutdown, the executor accepts no new tasks. The loop below waits in 5-second
        // slices until it reports termination.
        m_executor.shutdown();

        while (!m_executor.isTerminated()) {

            try {
                m_executor.awaitTermination(5, TimeUnit.SECONDS);
            } catch (java.lang.InterruptedException) {
            }
        }

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool updateProperties(String sessionId, String nodePath, ConcurrentHashMap propsMap) {
        CQConnectorUtil.WriteStringToLog("{updateProperties} propsMap ");
        printStringPropertyMap(propsMap);
        CQConnectorUtil.WriteStringToLog("{updateProperties} nodePath " + nodePath);

        // The HTTP client's result is returned unchanged. The map dump above writes only under
        // debug logging.
        return MyHttpClient.UpdateProperties(sessionId, nodePath, propsMap);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void printStringPropertyMap(ConcurrentHashMap currentMap) {

        // Dumps only when DEBUGLOGGING is on. Every value must be an ArrayList of Strings; a
        // failed cast lands in the catch, which logs it and sets the error message.
        if (CQConnectorUtil.DEBUGLOGGING == true) {
            try {

                if (ObjectExtensions.IsNotNull(currentMap)) {

                    Iterator iterator = currentMap.entrySet().iterator();

                    while (iterator.hasNext()) {
                        Map.Entry pair = (Map.Entry)iterator.next();
                        String key = (String)pair.getKey();

                        ArrayList values = (ArrayList)pair.getValue();
                        CQConnectorUtil.WriteStringToLog("printStringPropertyMap: key" + key + " ");
                        if (ObjectExtensions.IsNotNull(values) && values.size() > 0) {
                            Iterator valitr = values.iterator();

                            while (valitr.hasNext()) {
                                String sValue = (String)valitr.next();
                                CQConnectorUtil.WriteStringToLog("printStringPropertyMap : key" + key + " values" + sValue);
                            }
                        }
                    }
                }

            } catch (Exception ex) {
                CQConnectorUtil.WriteStackToLog(ex);
                CQConnectorInterface.SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void printStringOfFolderDependency(List currentMap) {

        if (CQConnectorUtil.DEBUGLOGGING == true) {
            try {

                if (ObjectExtensions.IsNotNull(currentMap) && currentMap.size() > 0) {
                    // Each element is cast to a Map.Entry whose value is an ArrayList of
                    // CQFileNode. The file path of each node is logged under its key.
                    for (var i = 0; i < currentMap.size(); i++){

                        Map.Entry pair = (Map.Entry)currentMap.get(i);
                        String key = (String)pair.getKey();

                        ArrayList values = (ArrayList)pair.getValue();
                        CQConnectorUtil.WriteStringToLog("printStringOfFolderDependency: key" + key + " ");
                        if (ObjectExtensions.IsNotNull(values) && values.size() > 0) {
                            Iterator valitr = values.iterator();

                            while (valitr.hasNext()) {
                                CQFileNode filenode = (CQFileNode)valitr.next();
                                CQConnectorUtil.WriteStringToLog("printStringOfFolderDependency : key" + key + " values" + filenode.getFile());
                            }
                        }
                    }
                }

            } catch (Exception ex) {
                CQConnectorUtil.WriteStackToLog(ex);
                CQConnectorInterface.SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            }
        }
    }


}
