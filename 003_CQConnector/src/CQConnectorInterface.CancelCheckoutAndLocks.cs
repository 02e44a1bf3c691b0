/*
 * Handles the cancel-checkout and lock side of the connector: it reads lock entries, unlocks nodes
 * over HTTP, deletes and re-downloads local copies, and sets the read-only flag on local files.
 * allNodeCancelCheckout is the entry point. It records each path in the shared m_nodePathMap,
 * calls executeCancelCheckout, then recurses into the node's dependents. executeCancelCheckout
 * gets its token and creation time from lock-list entries of the form "path::token::time". Other
 * helpers either queue properties in the shared m_propertyMap for later writing or pass messages
 * to m_executor.
 */
using System;
using javax.jcr;

public partial class CQConnectorInterface
{
	/// <summary>
	/// The file argument is parsed as a URI and its canonical path is recorded. If parsing or
	/// resolving throws, the raw string is recorded instead, so every call adds exactly one entry.
	/// </summary>
	public static void AddToMissingFile(string file, string nodeLocalPath)
	{
		CQConnectorUtil.WriteStringToLog("  {AddToMissingFile}", nodeLocalPath);
		try
		{
			java.io.File missingFile = new java.io.File(new java.net.URI(file));
			m_executor.AddToMissingFileList(missingFile.getCanonicalPath() + "\n", nodeLocalPath);
		}
		catch (Exception)
		{
			CQConnectorUtil.WriteStringToLog(" EXCEPTION {AddToMissingFile}", nodeLocalPath);
			m_executor.AddToMissingFileList(file + "\n", nodeLocalPath);
		}
	}

	/// <summary>
	/// Queues versionable and lockable mixins under "&lt;path&gt;/jcr:mixinTypes" in m_propertyMap.
	/// Any list already queued for that key is replaced, not merged.
	/// </summary>
	private static void enableLocking2(string cmsSession, string newNodePath)
	{
		java.util.ArrayList arrayList = new java.util.ArrayList();
		arrayList.add(MIX_VERSIONABLE);
		arrayList.add(MIX_LOCKABLE);
		CQConnectorUtil.WriteStringToLog("enableLocking2 :: " + newNodePath + " " + CQConnectorUtil.ArrayListToString(arrayList));
		m_propertyMap.put(newNodePath + "/jcr:mixinTypes", arrayList);
	}

	/// <summary>
	/// Appends each dependency to a list kept under
	/// "&lt;path&gt;/&lt;JCR_CONTENT&gt;/&lt;FM_DEPENDENTS&gt;". The list is created on first use,
	/// so repeated calls accumulate entries, duplicates included. Exceptions are logged, not
	/// thrown.
	/// </summary>
	private static void setFMDependentProperty(string cmsSession, CQNode node, string newNodePath, string[] dependency, bool isdebug)
	{
		try
		{
			CQConnectorUtil.WriteStringToLog("setFMDependentProperty  node" + node.getPath() + " newNodesPath " + newNodePath + " dependency" + dependency.ToString());
			if (node == null || !node.exists())
			{
				return;
			}
			string key = newNodePath + "/" + JCR_CONTENT + "/" + FM_DEPENDENTS;
			CQConnectorUtil.WriteStringToLog("{setFMDependentProperty}  key " + key);
			if (dependency == null || dependency.Length <= 0)
			{
				return;
			}
			for (int i = 0; i < dependency.Length; i++)
			{
				// Checked on every pass, although only the first pass can find the key missing.
				if (!m_propertyMap.containsKey(key))
				{
					m_propertyMap.put(key, new java.util.ArrayList());
				}
				java.util.ArrayList arrayList = (java.util.ArrayList)m_propertyMap.@get(key);
				arrayList.add(dependency[i]);
				CQConnectorUtil.WriteStringToLog("{setFMDependentProperty}  list " + CQConnectorUtil.ArrayListToString(arrayList));
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(getStackTrace(ex));
		}
	}

	/// <summary>
	/// Renders the exception's stack trace into a string through a PrintWriter wrapped around a
	/// StringWriter.
	/// </summary>
	public static string getStackTrace(Exception t)
	{
		java.io.StringWriter stringWriter = new java.io.StringWriter();
		java.lang.Throwable.instancehelper_printStackTrace(t, new java.io.PrintWriter(stringWriter));
		return stringWriter.toString();
	}

	private static void dumpNodeMap()
	{
	}

	private static void nodeInternalError(string msg)
	{
		m_executor.InternalError(msg);
	}

	public static void SetErrorMessage(string errMsg, string nodeLocalPath)
	{
		m_executor.AddTaskMessage(errMsg, nodeLocalPath);
	}

	/// <summary>
	/// Finds the first entry whose text before the first "::" equals path exactly. It returns the
	/// text between that "::" and the last "::". For "/a/x.fm::t1::500" it returns "t1", and for
	/// "/a/x.fm::t::x::9" it returns "t::x". An entry with a single "::" yields everything after
	/// it. Returns null for a null list or when no entry matches.
	/// </summary>
	private static string getTokenInfoFromList(string cmsSession, string path, java.util.List lockList)
	{
		if (lockList == null)
		{
			return null;
		}
		for (int i = 0; i < lockList.size(); i++)
		{
			string entry = (string)lockList.@get(i);
			int pathEnd = entry.IndexOf("::");
			string entryPath = entry.Substring(0, pathEnd);
			if (entryPath.Equals(path))
			{
				entry = entry.Substring(pathEnd + 2);
				int tokenEnd = entry.LastIndexOf("::");
				if (tokenEnd != -1)
				{
					return entry.Substring(0, tokenEnd);
				}
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same entry matching as getTokenInfoFromList but returns the number after the last
	/// "::". For "/a/x.fm::t1::500" it returns 500. It returns 0 for a null list, no match, or an
	/// entry with no time part. A non-numeric tail makes long.Parse throw.
	/// </summary>
	private long getCreationTimeInfo(string cmsSession, string path, java.util.List lockList)
	{
		if (lockList == null)
		{
			return 0L;
		}
		for (int i = 0; i < lockList.size(); i++)
		{
			string entry = (string)lockList.@get(i);
			int pathEnd = entry.IndexOf("::");
			string entryPath = entry.Substring(0, pathEnd);
			if (entryPath.Equals(path))
			{
				entry = entry.Substring(pathEnd + 2);
				int tokenEnd = entry.LastIndexOf("::");
				if (tokenEnd != -1)
				{
					return long.Parse(entry.Substring(tokenEnd + 2));
				}
				return 0L;
			}
		}
		return 0L;
	}

	/// <summary>
	/// Unless tokens are ignored, a null or empty token returns false without any HTTP call.
	/// Otherwise the result of MyHttpClient.UnlockNode is returned as is.
	/// </summary>
	private static bool unlockNode(string cmsSession, string nodePath, string lockToken, bool ignoreLockTokens)
	{
		CQConnectorUtil.WriteStringToLog("  {unlockNode} nodePath lockToken" + nodePath + lockToken);
		if (!ignoreLockTokens)
		{
			if (lockToken == null || lockToken.Length == 0)
			{
				return false;
			}
			CQConnectorUtil.WriteStringToLog("Unlocking using token: " + lockToken, nodePath);
		}
		else
		{
			CQConnectorUtil.WriteStringToLog("Unlocking without using token", nodePath);
		}
		bool unlocked = MyHttpClient.UnlockNode(cmsSession, nodePath, lockToken, ignoreLockTokens);
		if (unlocked)
		{
			CQConnectorUtil.WriteStringToLog("Unlocking Success", nodePath);
		}
		else
		{
			CQConnectorUtil.WriteStringToLog("Unlocking Failure", nodePath);
		}
		return unlocked;
	}

	/// <summary>
	/// Every path through the loop body returns, breaks or rethrows, so the body runs once. On a
	/// successful unlock the local file is deleted and fresh content is downloaded with the
	/// checked-out flag cleared.
	/// </summary>
	private void executeCancelCheckout(string cmsSession, CQNode node, string newNodePath, bool revertUnchangedFiles, string userId, java.util.List lockTokenList, bool ignoreLockTokens)
	{
		while (true)
		{
			try
			{
				bool keepLocalChanges = false;
				bool unlocked = false;
				// Joins m_currentDir and the node path and turns '/' into '\'. With a directory
				// "C:\w", "/a/b.fm" becomes "C:\w\a\b.fm".
				string localFilePath = new java.lang.StringBuilder().append((object)m_currentDir).append(newNodePath).toString().Replace('/', '\\');
				string token = null;
				if (!ignoreLockTokens)
				{
					token = getTokenInfoFromList(cmsSession, newNodePath, lockTokenList);
					CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Get token = " + token, newNodePath);
					if (token == null)
					{
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} !!! No Lock Token Supplied !!! ", newNodePath);
						// With no token, nothing is done unless the lock/unlock menu is disabled.
						// In that case the local copy is replaced from the server without any
						// unlock call.
						if (!CQConnectorUtil.IsLockUnLockMenuDisabled())
						{
							return;
						}
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Delete local file", newNodePath);
						CQConnectorUtil.deleteLocalFile(new java.lang.StringBuilder().append((object)m_currentDir).append(newNodePath).toString().Replace('/', '\\'));
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Update local file", newNodePath);
						node.setCheckedOutByCurrentUser(false);
						downloadContent2(cmsSession, node, newNodePath, true, false);
						return;
					}
				}
				if (revertUnchangedFiles)
				{
					java.io.File file = new java.io.File(localFilePath);
					// A missing entry gives 0 and a missing file gives 0. With creation time 0 and
					// a file modified at 5000, 0 < 5000 holds and local changes are kept. With no
					// file, 0 < 0 fails and the checkout is cancelled.
					long creationTime = getCreationTimeInfo(cmsSession, newNodePath, lockTokenList);
					long lastModified = (file.exists() ? file.lastModified() : 0);
					// When the local file changed after the recorded creation time, the lock and
					// the local copy are left alone, which keeps the newer local
					// edits.
					if (creationTime < lastModified)
					{
						keepLocalChanges = true;
					}
				}
				if (!keepLocalChanges)
				{
					CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Is checked out by current user?", newNodePath);
					// Only a checkout held by the current user is unlocked. Otherwise unlocked
					// stays false and the local file is left in place.
					if (node.isCheckedOutByCurrentUser())
					{
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Trying to unlock", newNodePath);
						// When lock tokens are ignored, no token is looked up, so token is null
						// and the unlock must go through without a token.
						if (unlockNode(cmsSession, node.getPath(), token, ignoreLockTokens))
						{
							if (!ignoreLockTokens)
							{
								// Records the used token in the global token list with time 0.
								CQNodeToken.GetNodeTokenList().add(new CQNodeToken(newNodePath, token, userId, 0L));
							}
							unlocked = true;
						}
					}
					if (unlocked)
					{
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Delete local file", newNodePath);
						CQConnectorUtil.deleteLocalFile(new java.lang.StringBuilder().append((object)m_currentDir).append(newNodePath).toString().Replace('/', '\\'));
						CQConnectorUtil.WriteStringToLog("  {executeCancelCheckout} Update local file", newNodePath);
						node.setCheckedOutByCurrentUser(false);
						downloadContent2(cmsSession, node, newNodePath, true, false);
						break;
					}
				}
				break;
			}
			catch (Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex, newNodePath);
				throw;
			}
		}
	}

	/// <summary>
	/// m_nodePathMap serves as a visited set shared across the whole run. A path already present
	/// returns true at once, which stops cycles and repeated work among dependents. Exceptions are
	/// logged, reported through SetErrorMessage, and turned into false.
	/// </summary>
	private bool allNodeCancelCheckout(string cmsSession, CQNode node, string newNodePath, string userId, bool withDependents, bool revertUnchangedFiles, java.util.List lockTokenList, bool ignoreLockTokens)
	{
		try
		{
			// The check and the add happen under one lock, so two callers cannot both claim the
			// same path.
			lock (m_nodePathMap)
			{
				if (m_nodePathMap.contains(newNodePath))
				{
					CQConnectorUtil.WriteStringToLog("  {allNodeCancelCheckout} Cache Hit Successful", newNodePath);
					return true;
				}
				m_nodePathMap.@add(newNodePath);
				dumpNodeMap();
				CQConnectorUtil.WriteStringToLog("  {allNodeCancelCheckout} Cache not hit. Adding...", newNodePath);
			}
			executeCancelCheckout(cmsSession, node, newNodePath, revertUnchangedFiles, userId, lockTokenList, ignoreLockTokens);
			// Dependents are followed only when asked for, and each dependent is processed
			// with the same flags.
			if (withDependents)
			{
				java.util.List fmDependents = node.getFmDependents();
				if (fmDependents != null && fmDependents.size() != 0)
				{
					java.util.Iterator iterator = fmDependents.iterator();
					while (iterator.hasNext())
					{
						// Dependents from the dependents API are full paths; others are resolved against
						// the parent folder of this node: for "/a/b/c.fm" and "d.fm" the path is "/a/b/d.fm".
						string dependentPath = node.isusedApiForDependats() ? (string)iterator.next() : newNodePath.Substring(0, newNodePath.LastIndexOf("/") + 1) + (string)iterator.next();
						CQNode dependentNode = new CQNode(cmsSession, (Node)null, dependentPath, userId);
						// Dependents that no longer exist on the server are skipped silently.
						if (!dependentNode.exists())
						{
							continue;
						}
						// The dependent's return value is not checked, so its failure does not
						// change this node's result.
						allNodeCancelCheckout(cmsSession, dependentNode, dependentNode.getPath(), userId, withDependents, revertUnchangedFiles, lockTokenList, ignoreLockTokens);
					}
				}
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, newNodePath);
			SetErrorMessage(ex.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sends the mixin update directly through MyHttpClient instead of queuing it like
	/// enableLocking2. Both a false reply and an exception give false.
	/// </summary>
	private static bool enableLocking(string cmsSession, string newNodePath)
	{
		try
		{
			CQConnectorUtil.WriteStringToLog("enableLocking :: Update mixing");
			if (MyHttpClient.UpdateMixinProperties(cmsSession, newNodePath))
			{
				return true;
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, newNodePath);
		}
		return false;
	}

	/// <summary>
	/// Unlike the other path builders here, this one starts from the session's working application
	/// directory rather than m_currentDir.
	/// </summary>
	public virtual string CQNodeGetLocalFilePath(string cmsSession, string nodePath)
	{
		return new java.lang.StringBuilder().append((object)CQConnectorUtil.getWorkingApplicationDir(cmsSession)).append(nodePath).toString().Replace('/', '\\');
	}

	/// <summary>
	/// When skipLocking is set, null is returned with no server call. Otherwise the four-argument
	/// lockNode overload does the work.
	/// </summary>
	private static string lockNode(string cmsSession, string nodePath, string owner, bool skipLocking, bool ignoreLockTokens)
	{
		if (skipLocking)
		{
			return null;
		}
		return lockNode(cmsSession, nodePath, owner, ignoreLockTokens);
	}

	private static void setListOfMissingFile(string file)
	{
		m_executor.AddToMissingFileList(file);
	}

	private void appendLockToken(string nodePath, string lockToken, string userId, string filePath)
	{
		CQNodeToken.GetNodeTokenList().add(new CQNodeToken(nodePath, lockToken, userId, filePath));
	}

	/// <summary>
	/// Returns null only when the node does not exist. Otherwise it returns the local path whether
	/// or not the file is present.
	/// </summary>
	private string RemoveReadOnlyLock(string cmsSession, CQNode node, string newNodePath, bool isDeleted, bool skipRelease)
	{
		string path = new java.lang.StringBuilder().append((object)m_currentDir).append(newNodePath).toString().Replace('/', '\\');
		CQConnectorUtil.WriteStringToLog("{RemoveReadOnlyLock} newFilePath" + path);
		java.io.File file = new java.io.File(path);
		if (!node.exists())
		{
			CQConnectorUtil.WriteStringToLog("{RemoveReadOnlyLock} no object return");
			return null;
		}
		bool readOnly = false;
		// The file becomes read-only when release is skipped, when the node is deleted, or when
		// the node is checked out by someone else. Otherwise it is made writable.
		if (skipRelease || isDeleted || (node.isCheckedOut() && !node.isCheckedOutByCurrentUser()))
		{
			CQConnectorUtil.WriteStringToLog(" RemoveReadOnlyLock readOnly = true");
			readOnly = true;
		}
		if (file.exists())
		{
			CQConnectorUtil.WriteStringToLog(" RemoveReadOnlyLock file.exists");
			file.setWritable(!readOnly);
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder(" RemoveReadOnlyLock file.setWritable to ").append(!readOnly).toString());
			CQConnectorUtil.WriteStringToLog(" RemoveReadOnlyLock" + path);
			return path;
		}
		CQConnectorUtil.WriteStringToLog(" RemoveReadOnlyLock file does not exist" + path);
		return path;
	}

	/// <summary>
	/// Logs each path only when DEBUGLOGGING is on. A null or empty set logs nothing.
	/// </summary>
	public static void printStringMap(ConcurrentHashSet currentMap)
	{
		if (!CQConnectorUtil.DEBUGLOGGING)
		{
			return;
		}
		try
		{
			if (currentMap == null || currentMap.size() <= 0)
			{
				return;
			}
			string[] paths = (string[])currentMap.toArray(new string[currentMap.size()]);
			foreach (string path in paths)
			{
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("printStringMap: ").append(path).append(" ").toString());
			}
			return;
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
			SetErrorMessage(ex.Message);
		}
	}

	/// <summary>
	/// Reports whether nodeIsSeen has counted the path. Any exception from the map is swallowed and
	/// reads as false.
	/// </summary>
	private bool IsnodeIsSeen(string newNodePath)
	{
		try
		{
			if (m_nodePathMapCheckCyclicDependency.containsKey(newNodePath))
			{
				return true;
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	/// <summary>
	/// Keeps a per-path visit count, starting at 1 and adding 1 on each later call. Exceptions are
	/// swallowed.
	/// </summary>
	private void nodeIsSeen(string newNodePath)
	{
		try
		{
			if (m_nodePathMapCheckCyclicDependency.containsKey(newNodePath))
			{
				m_nodePathMapCheckCyclicDependency.put(newNodePath, java.lang.Integer.valueOf(((java.lang.Integer)m_nodePathMapCheckCyclicDependency.@get(newNodePath)).intValue() + 1));
			}
			else
			{
				m_nodePathMapCheckCyclicDependency.put(newNodePath, java.lang.Integer.valueOf(1));
			}
		}
		catch (Exception)
		{
		}
	}
}
