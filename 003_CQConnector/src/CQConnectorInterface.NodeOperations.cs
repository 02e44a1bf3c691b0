/*
 * Node-level operations against the repository: downloading a chosen version to disk, cancelling a
 * checkout, mapping node paths to local working-directory paths, checking in the files listed in
 * an XML manifest, deleting a node tree, and finding a version history node by label. Most public
 * methods follow one pattern. They log, reset the operation state, point m_currentDir at the
 * session's working application directory, resolve the user id, and return early if the CQNode
 * does not exist. Remote work runs as tasks between initExecutor and exitExecutor. Exceptions are
 * caught and logged, and most also store a message through SetErrorMessage, so callers read return
 * values and error state instead of catching.
 */
using javax.jcr;
using java.lang;
using java.util;
using java.util.concurrent.atomic;
using java.io;
using org.apache.commons.httpclient;


public partial class CQConnectorInterface : Object
{
	/// <summary>
	/// Returns the local path of the downloaded copy, or null when the node is missing, the version
	/// path cannot be resolved, or no file exists after the download task.
	/// </summary>
	public virtual string CRXNodeDownloadVersion(string cmsSession, string nodePath, string version)
	{
		CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} nodePath " + nodePath + " version " + version);
		ClearOperationState();
		this.m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
		CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} appdir" + ((object)this.m_currentDir).ToString());
		string downloadPath = null;
		try
		{
			string name = MyHttpClient.GetUserID(cmsSession);
			CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} userid" + name);
			CQNode cqRootNode = new CQNode(cmsSession, null, nodePath, name);
			CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} cqRootNode" + cqRootNode.getPath());
			if (!cqRootNode.exists())
			{
				return null;
			}
			// The local name is the working directory plus the node path plus "_" plus the
			// version, with forward slashes turned into backslashes; for example "C:\w" +
			// "/content/a.doc" + "_1.2" becomes "C:\w\content\a.doc_1.2".
			downloadPath = String.instancehelper_replace(((object)this.m_currentDir).ToString() + nodePath + "_" + version, '/', '\\');
			CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} Download file returnnode", downloadPath);
			string versionNodePath;
			// The match is case-sensitive: "latest" downloads the node itself, and any other
			// value, including "Latest", is looked up as a version.
			if (String.instancehelper_equals(version, "latest"))
			{
				versionNodePath = nodePath;
			}
			else
			{
				string renditionPath = MyHttpClient.GetVersionNodePath(cmsSession, nodePath, version);
				if (renditionPath == null)
				{
					return null;
				}
				if (String.instancehelper_isEmpty(renditionPath))
				{
					return null;
				}
				// The version's content is read from its "original" child, not from the path
				// returned by the lookup.
				versionNodePath = renditionPath + "/original";
				CQConnectorUtil.WriteStringToLog("{CRXNodeDownloadVersion} renditionPath " + renditionPath + "versionNodePath " + versionNodePath);
			}
			CQConnectorUtil.WriteStringToLog("{NodeDownloadVersion} Download file version", downloadPath);
			initExecutor();
			ExecuteTask(new CQDownloadTask(cmsSession, versionNodePath, downloadPath, false));
			File file = new File(downloadPath);
			exitExecutor();
			// Whether the download succeeded is judged only by the file existing on disk at the
			// expected path.
			if (!file.exists())
			{
				downloadPath = null;
			}
			CQConnectorUtil.WriteStringToLog("{NodeDownloadVersion} Download file version", downloadPath, true);
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodePath + "_" + version);
			SetErrorMessage(Throwable.instancehelper_getMessage(ex));
		}
		return downloadPath;
	}

	/// <summary>
	/// Returns false directly only when the node does not exist; otherwise the result is the
	/// executor's task status, not a value computed here.
	/// </summary>
	public virtual bool CRXNodeCancelCheckout(string cmsSession, string nodePath, bool revertAllFile, bool revertUnchangedFiles)
	{
		CQConnectorUtil.WriteStringToLog("{CRXNodeCancelCheckout} nodePath " + nodePath + "revertAllFile " + String.valueOf(revertAllFile) + " revertUnchangedFiles" + String.valueOf(revertUnchangedFiles));
		ClearOperationState();
		m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
		CQConnectorUtil.WriteStringToLog("{CRXNodeCancelCheckout} appdir" + ((object)m_currentDir).ToString());
		try
		{
			string userId = MyHttpClient.GetUserID(cmsSession);
			CQConnectorUtil.WriteStringToLog("{CRXNodeCancelCheckout} userid" + userId);
			// When lock tokens are ignored, an empty list goes to the task and RemoveToken is
			// skipped afterwards.
			bool ignoreLockTokens = CQShouldIgnoreLockTokens(cmsSession, nodePath);
			CQNode cqNode = new CQNode(cmsSession, null, nodePath, userId);
			if (!cqNode.exists())
			{
				return false;
			}
			CQNodeToken.ClearNodeTokenList();
			CQConnectorUtil.WriteStringToLog("{NodeCancelCheckout} Cancel Checkout File");
			initExecutor();
			// The token info is held as object; the "as List" cast passes null to the task if it
			// is not a List.
			object lockTokens = (ignoreLockTokens ? new ArrayList() : getLockTokenInfo(cmsSession, userId));
			ExecuteTask(new CancelCheckoutInit(this, cmsSession, nodePath, revertAllFile, revertUnchangedFiles, userId, (lockTokens != null) ? (lockTokens as List) : null, ignoreLockTokens));
			exitExecutor();
			CQConnectorUtil.WriteStringToLog("{NodeCancelCheckout} Cancel Checkout File", true);
			if (!ignoreLockTokens)
			{
				RemoveToken(cmsSession, userId);
			}
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodePath);
			SetErrorMessage(Throwable.instancehelper_getMessage(ex));
		}
		return m_executor.GetTaskStatus();
	}

	/// <summary>
	/// Only computes a path and never contacts the repository, so the result is returned whether or
	/// not the node exists; e.g. "/a/b.doc" under "C:\w" gives "C:\w\a\b.doc".
	/// </summary>
	public virtual string CQNodeGetCheckedOutFilePath(string cmsSession, string nodePath)
	{
		CQConnectorUtil.WriteStringToLog("{CQNodeGetCheckedOutFilePath} nodePath" + nodePath);
		string filePath = ((object)CQConnectorUtil.getWorkingApplicationDir(cmsSession)).ToString() + nodePath;
		CQConnectorUtil.WriteStringToLog("{CQNodeGetCheckedOutFilePath} filePath " + filePath);
		return String.instancehelper_replace(filePath, '/', '\\');
	}

	/// <summary>
	/// Unlike the other operations, this one does not clear operation state or set an error
	/// message. It uses the path reported by the node rather than the input path, and returns null
	/// when the node is missing or on any exception.
	/// </summary>
	public virtual string CMSNodeCheckinGetNode(string cmsSession, string nodePath)
	{
		CQConnectorUtil.WriteStringToLog("{CMSNodeCheckinGetNode} nodePath " + nodePath);
		m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
		CQConnectorUtil.WriteStringToLog("{CMSNodeCheckinGetNode} working dir " + ((object)m_currentDir).ToString());
		string result = null;
		try
		{
			CQConnectorUtil.WriteStringToLog("{NodeGetPath} Get Node", nodePath);
			CQNode cqNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
			CQConnectorUtil.WriteStringToLog("{NodeGetPath} Get Node", nodePath, true);
			CQConnectorUtil.WriteStringToLog("{CMSNodeCheckinGetNode} rootnode " + cqNode.getPath());
			if (!cqNode.exists())
			{
				return null;
			}
			result = ((object)m_currentDir).ToString() + cqNode.getPath();
			result = String.instancehelper_replace(result, '/', '\\');
			CQConnectorUtil.WriteStringToLog("{CMSNodeCheckinGetNode} returnnode " + result);
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodePath);
		}
		return result;
	}

	/// <summary>
	/// Checks in each file parsed from the manifest once, skipping files already processed.
	/// Afterwards it applies pending properties and removes lock tokens, and it adds version labels
	/// only when the custom package is not installed.
	/// </summary>
	public virtual void CRXNodeCheckin(string cmsSession, string xmlFileName, string versionLabel, string originalnodepath)
	{
		CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} cmsSession " + cmsSession + " xmlFileName " + xmlFileName + " versionLabel" + versionLabel);
		ClearOperationState();
		m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
		CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} working dir " + ((object)m_currentDir).ToString());
		try
		{
			ArrayList files = CQXmlParser.parseXML(xmlFileName);
			CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} files " + CQConnectorUtil.ArrayListToStringNode(files));
			CQConnectorUtil.WriteStringToLog("{NodeCheckin} Checkin file(s)");
			initExecutor();
			bool isDamAsset = false;
			string fileNodePath = null;
			string userId = MyHttpClient.GetUserID(cmsSession);
			string path = m_currentDir.getPath();
			CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} curDirPath " + path);
			// With an empty manifest, fileNodePath stays null and isDamAsset stays false, and that
			// null is passed on to the lock-token check and the property update.
			if (files.size() > 0)
			{
				// Only the first file decides the node path used for the DAM check, the lock-token
				// decision and the property update. A path that is empty or that leaves the
				// working directory ("..") is recorded as missing, and the root stands in for it
				// (the pending property names are absolute), so processing still goes on.
				fileNodePath = CQConnectorUtil.getRelativePath(((CQFileNode)files.@get(0)).getFile(), path, "\\");
				CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} filenodepath " + fileNodePath);
				if (fileNodePath == null || String.instancehelper_isEmpty(fileNodePath) || String.instancehelper_startsWith(fileNodePath, ".."))
				{
					CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} AddToMissingFile " + fileNodePath);
					AddToMissingFile("Checkin failed (Cannot resolve node): " + fileNodePath);
					fileNodePath = "/";
				}
				// Turns the relative local path into repository form, e.g. "content\a.doc" becomes
				// "content/a.doc".
				fileNodePath = String.instancehelper_replace(fileNodePath, '\\', '/');
				isDamAsset = new CQNode(cmsSession, null, fileNodePath, userId).isDamAsset();
			}
			bool ignoreLockTokens = CQShouldIgnoreLockTokens(cmsSession, fileNodePath);
			// Lock tokens are fetched once and the same list is shared by every check-in task.
			object lockTokens = (ignoreLockTokens ? new ArrayList() : getLockTokenInfo(cmsSession, userId));
			CQConnectorUtil.WriteStringToLog("{CRXNodeCheckin} getLockTokenInfo " + CQConnectorUtil.ListToString((lockTokens != null) ? (lockTokens as List) : null));
			Iterator iterator = files.iterator();
			while (iterator.hasNext())
			{
				CQFileNode fileNode = (CQFileNode)iterator.next();
				if (fileAlreadyProcessed(fileNode.getFile()))
				{
					CQConnectorUtil.WriteStringToLog("CHECKIN: Already processed: " + ((object)fileNode.getFile()).ToString());
					continue;
				}
				CQConnectorUtil.WriteStringToLog("CHECKIN: Now processing: " + ((object)fileNode.getFile()).ToString());
				ExecuteTask(new CheckinOrUploadTask(cmsSession, fileNode, versionLabel, userId, path, isDamAsset, (lockTokens != null) ? (lockTokens as List) : null, ignoreLockTokens));
				// Unless check-in with dependents is on, the loop stops right after the file whose
				// server path equals originalnodepath, compared ignoring case; later files in the
				// manifest are left unprocessed.
				if (!CQConnectorUtil.GetCheckInWithDep())
				{
					string serverPath = CQNodeGetServerPathFromLocalPath(cmsSession, fileNode.getFile());
					if (String.instancehelper_equalsIgnoreCase(originalnodepath, serverPath))
					{
						break;
					}
				}
			}
			exitExecutor();
			CQConnectorUtil.WriteStringToLog("CHECKIN: Update Properties");
			// Pending properties are applied against the first file's node path only, after
			// exitExecutor.
			if (!m_propertyMap.isEmpty())
				updateProperties(cmsSession, fileNodePath, m_propertyMap);
			if (!ignoreLockTokens)
			{
				CQConnectorUtil.WriteStringToLog("CHECKIN: Removing tokens");
				RemoveToken(cmsSession, userId);
			}
			CQConnectorUtil.WriteStringToLog("CHECKIN: Add Version Labels");
			if (!CQIsCustomPackageInstalled(cmsSession))
			{
				addVersionLabelOnAllNodes(cmsSession, versionLabel, ignoreLockTokens);
			}
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
			SetErrorMessage(Throwable.instancehelper_getMessage(ex));
		}
	}

	/// <summary>
	/// Deletes in two executor phases sharing one flag: first removeFilesFromCQ, then one
	/// DeleteNodeTask per entry of m_nodePathMap. If any step clears the flag, the second phase is
	/// skipped and the session is refreshed instead.
	/// </summary>
	public virtual bool CRXNodeDelete(string cmsSession, string cmsNodePath, bool includeDependents)
	{
		ClearRenterantData();
		CQConnectorUtil.WriteStringToLog("{CRXNodeDelete} cmsSession " + cmsSession + " cmsNodePath " + cmsNodePath + " includeDependents" + String.valueOf(includeDependents));
		ClearOperationState();
		// The flag starts true, so a node that does not exist is reported as a successful delete.
		AtomicBoolean atomicBoolean = new AtomicBoolean(true);
		m_currentDir = CQConnectorUtil.getWorkingApplicationDir(cmsSession);
		CQConnectorUtil.WriteStringToLog("{CRXNodeDelete} working dir " + ((object)m_currentDir).ToString());
		try
		{
			string name = MyHttpClient.GetUserID(cmsSession);
			CQNode cqRootNode = new CQNode(cmsSession, null, cmsNodePath, name);
			CQConnectorUtil.WriteStringToLog("{CRXNodeDelete} cqRootNode " + cqRootNode.getPath());
			if (!cqRootNode.exists())
			{
				return atomicBoolean.@get();
			}
			CQConnectorUtil.WriteStringToLog("{NodeDelete} Delete file(s)", cmsNodePath);
			initExecutor();
			// The locked-node check runs only when dependents are excluded; with includeDependents
			// true, removal proceeds straight away.
			if (!includeDependents && folderHasLockedNodes(cmsSession, cqRootNode))
			{
				atomicBoolean.@set(false);
				SetErrorMessage("Check permissions, and lock status.");
			}
			else
			{
				removeFilesFromCQ(cmsSession, cqRootNode, includeDependents, atomicBoolean);
				if (!atomicBoolean.@get())
				{
					SetErrorMessage("Check file permissions, and lock status.");
				}
			}
			exitExecutor();
			if (atomicBoolean.@get())
			{
				initExecutor();
				Iterator iterator = m_nodePathMap.iterator();
				while (iterator.hasNext())
				{
					string item = (string)iterator.next();
					// Every task receives the same AtomicBoolean, so any one of them can mark the
					// whole delete as failed.
					ExecuteTask(new DeleteNodeTask(this, item, cmsSession, cmsNodePath, atomicBoolean));
				}
				exitExecutor();
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("{NodeDelete} Delete failed, refreshingsession");
				refreshcq(cmsSession);
			}
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, cmsNodePath);
			SetErrorMessage(Throwable.instancehelper_getMessage(ex));
			// An exception returns false regardless of the flag's value.
			return false;
		}
		return atomicBoolean.@get();
	}

	/// <summary>
	/// Searches the version storage for hits containing the label and returns the node matched from
	/// the result. It returns null when the result string is empty or an exception is caught.
	/// </summary>
	private CQNode getVersionHistoryNode(string cmsSession, string versionLabel)
	{
		try
		{
			StringBuilder query = new StringBuilder();
			query.append("p.hitwriter=full&");
			query.append("orderby=path&");
			query.append("path=" + JCR_VERSION_STORAGE + "&");
			// The label is inserted into the query text as given, without encoding.
			query.append("fulltext=" + versionLabel + "&");
			// A limit of -1 with offset 0 requests every hit in one call, ordered by path.
			query.append("p.limit=-1&");
			query.append("p.offset=0");
			string queryResult = executeQuery(cmsSession, query);
			if (!String.instancehelper_isEmpty(queryResult))
			{
				return matchVersionHistoryNode(cmsSession, queryResult);
			}
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
			SetErrorMessage(Throwable.instancehelper_getMessage(ex));
		}
		return null;
	}
}
