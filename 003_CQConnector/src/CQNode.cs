/*
 * Wraps one repository item, found by a normalized path, and loads its metadata lazily over HTTP
 * as the Sling JSON rendering of depth one. The constructors only store their arguments and
 * normalize the path; they do no fetching. The first getter that needs data calls ensureInit,
 * which runs getNodeInfo once, and parseJson turns the response into cached fields: type,
 * versions, lock and checkout state, preferences, dependents and child names. Checkout state
 * combines the JSON, an optional custom-package owner-and-status query and rules for DAM types.
 * forceInit clears the collected lists and fetches again, and isDamAsset can fall back to the
 * wrapped JCR node when no type was read.
 */
using System;

	/// <summary>
	/// Wraps one repository item addressed by path. Most getters call ensureInit, which fetches the
	/// item's JSON once on first use. getPath, getName, getUserID, getComment and getSession do not
	/// fetch.
	/// </summary>
	public class CQNode : global::java.lang.Object
	{
		/// <summary>
		/// Optional JCR handle, used only by isDamAsset when no primary type came from the JSON,
		/// and by getNode and setNode.
		/// </summary>
		private global::javax.jcr.Node node;

		private bool checkedOut;

		private bool checkedOutByCurrentUser;

		/// <summary>
		/// Set to true by ensureInit after the first fetch, whether or not that fetch succeeded.
		/// </summary>
		private bool init;

		private bool lockable;

		private bool versionable;

		/// <summary>
		/// Filled either from CheckandGetFMDependants or from the fmDependents property under
		/// jcr:content; usedApiForDependats records which source was used.
		/// </summary>
		private global::java.util.List fmDependents;

		private global::java.util.List children;

		private string lockOwner;

		private string userId;

		private string nodeType;

		/// <summary>
		/// Session string passed to every HTTP and connector call made for this item.
		/// </summary>
		private readonly string cmsSession;

		private string nodePath;

		private string created;

		private string lastModified;

		/// <summary>
		/// True only when the last fetch returned a non-empty body; a failed request or a parse
		/// error leaves it false.
		/// </summary>
		private bool exist;

		private global::java.util.List fmPreference;

		/// <summary>
		/// True only when sling:resourceType is exactly "sling:redirect"; it is unrelated to
		/// isDamAsset.
		/// </summary>
		private bool isDam;

		private string baseVersion;

		private string versionHistory;

		private string uuid;

		private string comment;

		private bool usedApiForDependats;

		/// <summary>
		/// Controls whether parseJson and getFmDependents query CheckandGetFMDependants; the
		/// four-argument constructor always sets it to true.
		/// </summary>
		private bool updateDependants;

		public CQNode(string cmsSession, global::javax.jcr.Node node, string nodePath, string userId)
		{
			this.cmsSession = cmsSession;
			this.node = node;
			this.nodePath = nodePath;
			this.userId = userId;
			this.updateDependants = true;
			this.checkedOutByCurrentUser = false;
			this.checkedOut = false;
			this.lockOwner = null;
			this.usedApiForDependats = false;
			this.fmDependents = new global::java.util.ArrayList();
			this.init = false;
			this.setLockable(false);
			this.setNodeType(null);
			this.children = new global::java.util.ArrayList();
			this.versionable = false;
			this.setCreated(null);
			this.exist = false;
			this.fmPreference = new global::java.util.ArrayList();
			this.isDam = false;
			this.baseVersion = null;
			this.versionHistory = null;
			this.uuid = null;
			// Runs last so that nodePath is normalized before any fetch uses it in a URL.
			this.updatePathToAbsolutePath();
		}

		public virtual bool exists()
		{
			this.ensureInit();
			return this.exist;
		}

		/// <summary>
		/// Stored locally only; nothing in this class sends the comment anywhere.
		/// </summary>
		public virtual void setComment(string comment)
		{
			this.comment = comment;
		}

		public virtual bool isCheckedOutByCurrentUser()
		{
			this.ensureInit();
			return this.checkedOutByCurrentUser;
		}

		public virtual string getPath()
		{
			return this.nodePath;
		}

		public virtual bool isCheckedOut()
		{
			this.ensureInit();
			return this.checkedOut;
		}

		/// <summary>
		/// Takes the text after the last '/', so "/content/dam/a.pdf" gives "a.pdf" and a path
		/// ending in '/' gives an empty string; a path without '/' is returned whole.
		/// </summary>
		public virtual string getName()
		{
			if (this.nodePath.LastIndexOf('/') >= 0)
			{
				return this.nodePath.Substring(this.nodePath.LastIndexOf('/') + 1);
			}
			return this.nodePath;
		}

		/// <summary>
		/// The item is read first, so its own fmDependents property counts when the API finds none.
		/// Each call with updateDependants set queries again, and the API's entries replace the list.
		/// </summary>
		public virtual global::java.util.List getFmDependents()
		{
			this.ensureInit();
			if (this.updateDependants)
			{
				CustomPair customPair = CQConnectorInterface.CheckandGetFMDependants(this.cmsSession, this.nodePath);
				bool found = customPair.key;
				global::java.util.List dependents = customPair.value;
				if (found)
				{
					this.usedApiForDependats = true;
					// The API's entries replace those collected from jcr:content; when the API
					// finds nothing, the list is kept as it is.
					this.fmDependents.clear();
					for (int i = 0; i < dependents.size(); i++)
					{
						this.fmDependents.add((string)dependents.get(i));
					}
				}
			}
			// Returns the internal list itself, so changes made by a caller also change this
			// node's state.
			return this.fmDependents;
		}

		public virtual bool isDamAsset()
		{
			this.ensureInit();
			// nodeType is still null after ensureInit only when the response had no
			// jcr:primaryType or the fetch failed, so the JCR node is asked instead.
			if (this.nodeType == null)
			{
				if (this.node == null)
				{
					CQConnectorUtil.AlwaysWriteStringToLog("!!! Node is NULL !!!", this.nodePath);
					return false;
				}
				try
				{
					if (this.isNodeDamType(this.node))
					{
						return true;
					}
				}
				catch (global::javax.jcr.RepositoryException)
				{
					CQConnectorUtil.AlwaysWriteStringToLog("!!! COULD NOT DETERMINE NODE TYPE !!!", this.nodePath);
					return false;
				}
				// The item counts as DAM when its parent has a DAM type, such as a file directly
				// inside a DAM folder.
				global::javax.jcr.Node parent;
				try
				{
					parent = this.node.getParent();
					if (parent == null)
					{
						return false;
					}
				}
				catch (global::javax.jcr.RepositoryException)
				{
					CQConnectorUtil.AlwaysWriteStringToLog("!!! COULD NOT DETERMINE NODE TYPE !!!", this.nodePath);
					return false;
				}
				try
				{
					if (this.isNodeDamType(parent))
					{
						return true;
					}
				}
				catch (global::javax.jcr.RepositoryException)
				{
					CQConnectorUtil.AlwaysWriteStringToLog("!!! COULD NOT DETERMINE NODE TYPE !!!", this.nodePath);
					return false;
				}
				return false;
			}
			return this.isStringDamType(this.nodeType);
		}

		public virtual string getBaseVersion()
		{
			this.ensureInit();
			return this.baseVersion;
		}

		public virtual string getNodeType()
		{
			this.ensureInit();
			return this.nodeType;
		}

		public virtual global::java.util.List getChildren()
		{
			this.ensureInit();
			return this.children;
		}

		public virtual string getCreated()
		{
			this.ensureInit();
			return this.created;
		}

		public virtual string getUUID()
		{
			this.ensureInit();
			return this.uuid;
		}

		public virtual string getUserID()
		{
			return this.userId;
		}

		public virtual string getComment()
		{
			return this.comment;
		}

		/// <summary>
		/// A value set here before the first getter is overwritten by parseJson, which always
		/// assigns checkedOut; forceInit overwrites it as well.
		/// </summary>
		public virtual void setCheckOut(bool value)
		{
			this.checkedOut = value;
		}

		/// <summary>
		/// parseJson only ever sets this flag to true, so a true set here survives ensureInit;
		/// forceInit clears it.
		/// </summary>
		public virtual void setCheckedOutByCurrentUser(bool value)
		{
			this.checkedOutByCurrentUser = value;
		}

		public virtual bool isLockable()
		{
			this.ensureInit();
			return this.lockable;
		}

		public virtual string getLockOwner()
		{
			this.ensureInit();
			return this.lockOwner;
		}

		public virtual bool isusedApiForDependats()
		{
			this.ensureInit();
			return this.usedApiForDependats;
		}

		/// <summary>
		/// Same as the four-argument constructor, except that updateDependants comes from
		/// fetchDependants, which must not be null because booleanValue is called on it.
		/// </summary>
		public CQNode(string cmsSession, global::javax.jcr.Node node, string nodePath, string userId, global::java.lang.Boolean fetchDependants)
		{
			this.cmsSession = cmsSession;
			this.node = node;
			this.updateDependants = fetchDependants.booleanValue();
			this.nodePath = nodePath;
			this.userId = userId;
			this.checkedOutByCurrentUser = false;
			this.checkedOut = false;
			this.lockOwner = null;
			this.usedApiForDependats = false;
			this.fmDependents = new global::java.util.ArrayList();
			this.init = false;
			this.setLockable(false);
			this.setNodeType(null);
			this.children = new global::java.util.ArrayList();
			this.versionable = false;
			this.setCreated(null);
			this.exist = false;
			this.fmPreference = new global::java.util.ArrayList();
			this.isDam = false;
			this.baseVersion = null;
			this.versionHistory = null;
			this.uuid = null;
			this.updatePathToAbsolutePath();
		}

		/// <summary>
		/// lastModified is parsed with English day and month names, as the server sends them, for
		/// example "Tue Mar 05 2019 10:15:00 GMT-0800". A null or unparsable value is logged, and the current time is returned instead
		/// of failing.
		/// </summary>
		public virtual global::java.util.Date getLastModified()
		{
			this.ensureInit();
			// A new formatter is built on each call, because SimpleDateFormat keeps parse state
			// and cannot be shared between threads.
			global::java.text.SimpleDateFormat simpleDateFormat = new global::java.text.SimpleDateFormat("EEE MMM dd yyyy HH:mm:ss 'GMT'z", global::java.util.Locale.ENGLISH);
			try
			{
				global::java.util.Date result;
				if ((result = simpleDateFormat.parse(this.lastModified)) != null)
				{
					return result;
				}
			}
			catch (global::System.Exception)
			{
			}
			// lastModified is only read from jcr:content, so an item without jcr:content always
			// reaches this fallback.
			CQConnectorUtil.AlwaysWriteStringToLog("!!! DATE NOT IN STANDARD FORMAT " + this.lastModified + "!!!", this.nodePath);
			return new global::java.util.Date();
		}

		public virtual bool isVersionable()
		{
			this.ensureInit();
			return this.versionable;
		}

		public virtual bool supportDam()
		{
			this.ensureInit();
			return this.isDam;
		}

		public virtual global::java.util.List getFmPreference()
		{
			this.ensureInit();
			return this.fmPreference;
		}

		private void setLockable(bool value)
		{
			this.lockable = value;
		}

		public virtual void setNodeType(string nodeType)
		{
			this.nodeType = nodeType;
		}

		public virtual void setCreated(string created)
		{
			this.created = created;
		}

		/// <summary>
		/// normalize removes "." and ".." segments and doubled separators, for example
		/// "/content/dam/../x" becomes "/content/x"; it can return backslashes on Windows, which
		/// the Replace turns back into '/'.
		/// </summary>
		private void updatePathToAbsolutePath()
		{
			try
			{
				CQConnectorUtil.WriteStringToLog("{Pre updatePathToAbsolutePath}", this.nodePath);
				this.nodePath = global::org.apache.commons.io.FilenameUtils.normalize(this.nodePath);
				this.nodePath = this.nodePath.Replace("\\", "/");
				CQConnectorUtil.WriteStringToLog("{Post updatePathToAbsolutePath}", this.nodePath);
			}
			catch (global::System.Exception ex)
			{
				// If normalize returns null, for example when ".." climbs above the root, the
				// Replace throws, and nodePath stays null after the exception is logged.
				CQConnectorUtil.WriteStackToLog(ex);
			}
		}

		private void ensureInit()
		{
			// A failed fetch is not retried by later getters; only forceInit fetches again.
			if (!this.init)
			{
				this.getNodeInfo();
			}
			this.init = true;
		}

		/// <summary>
		/// The order of steps matters. checkedOut is first set from jcr:isCheckedOut, then may be forced
		/// true by the custom-package lock status, then is overwritten for DAM types. checkedOutByCurrentUser is only
		/// ever set to true here; forceInit clears it before reading again.
		/// </summary>
		private void parseJson(global::org.json.simple.JSONObject jsonObject, string NODEPATH)
		{
			// The lists fmPreference, children and fmDependents are appended to, not replaced, so
			// parsing twice without clearing them would duplicate their entries.
			this.lockOwner = this.getStringProperty(jsonObject, "jcr:lockOwner");
			string primaryType = this.getStringProperty(jsonObject, "jcr:primaryType");
			string checkedOutText = this.getStringProperty(jsonObject, "jcr:isCheckedOut");
			this.checkedOut = ((checkedOutText != null) ? checkedOutText.Equals("true", StringComparison.OrdinalIgnoreCase) : false);
			this.nodeType = this.getStringProperty(jsonObject, CQConnectorInterface.JCR_PRIMARY_TYPE);
			this.setCreated(this.getStringProperty(jsonObject, CQConnectorInterface.JCR_CREATED));
			string resourceType = this.getStringProperty(jsonObject, CQConnectorInterface.SLING_REOURCE_TYPE);
			this.isDam = (resourceType != null && resourceType.Length != 0 && resourceType.Equals("sling:redirect"));
			this.versionHistory = this.getStringProperty(jsonObject, CQConnectorInterface.JCR_VERSION_HISTORY);
			this.baseVersion = this.getStringProperty(jsonObject, CQConnectorInterface.JCR_BASE_VERSION);
			this.uuid = this.getStringProperty(jsonObject, CQConnectorInterface.JCR_UUID);
			// A JSON array adds each element as a string; a single value adds its text unless it
			// is exactly a newline.
			if (jsonObject.containsKey("fmPreference"))
			{
				object preference = ((global::java.util.HashMap)jsonObject).get("fmPreference");
				if (preference is global::org.json.simple.JSONArray)
				{
					global::org.json.simple.JSONArray preferenceArray = (global::org.json.simple.JSONArray)preference;
					global::java.util.Iterator enumerator = ((global::java.util.ArrayList)preferenceArray).iterator();
					while (enumerator.hasNext())
					{
						object current = enumerator.next();
						this.fmPreference.add((string)current);
					}
				}
				else if (!preference.Equals("\n"))
				{
					this.fmPreference.add(preference.ToString());
				}
			}
			if (jsonObject.containsKey("jcr:mixinTypes"))
			{
				CQConnectorUtil.WriteStringToLog("Found MIXIN", NODEPATH);
				// jcr:mixinTypes must be a JSON array here, otherwise the cast throws and
				// getNodeInfo logs the exception and marks the item as not existing.
				global::org.json.simple.JSONArray mixinTypes = (global::org.json.simple.JSONArray)((global::java.util.HashMap)jsonObject).get("jcr:mixinTypes");
				if (((global::java.util.ArrayList)mixinTypes).contains(CQConnectorInterface.MIX_LOCKABLE))
				{
					CQConnectorUtil.WriteStringToLog("Node is lockable", NODEPATH);
					this.setLockable(true);
				}
				else
				{
					CQConnectorUtil.WriteStringToLog("Node is NOT lockable", NODEPATH);
				}
				if (((global::java.util.ArrayList)mixinTypes).contains(CQConnectorInterface.MIX_VERSIONABLE))
				{
					CQConnectorUtil.WriteStringToLog("Node is versionable", NODEPATH);
					this.versionable = true;
				}
				else
				{
					CQConnectorUtil.WriteStringToLog("Node is NOT versionable", NODEPATH);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("Did NOT find MIXIN", NODEPATH);
			}
			if (jsonObject.containsKey("jcr:content"))
			{
				global::org.json.simple.JSONObject content = (global::org.json.simple.JSONObject)((global::java.util.HashMap)jsonObject).get("jcr:content");
				// The API result wins over the stored property: fmDependents under jcr:content is
				// read only when CheckandGetFMDependants reports nothing found.
				if (this.updateDependants)
				{
					CustomPair customPair = CQConnectorInterface.CheckandGetFMDependants(this.cmsSession, NODEPATH);
					bool found = customPair.key;
					global::java.util.List dependents = customPair.value;
					if (found)
					{
						this.usedApiForDependats = true;
						for (int i = 0; i < dependents.size(); i++)
						{
							this.fmDependents.add((string)dependents.get(i));
						}
					}
					else
					{
						this.usedApiForDependats = false;
						if (content.containsKey("fmDependents"))
						{
							object dependentsValue = ((global::java.util.HashMap)content).get("fmDependents");
							if (dependentsValue is global::org.json.simple.JSONArray)
							{
								global::org.json.simple.JSONArray dependentsArray = (global::org.json.simple.JSONArray)dependentsValue;
								global::java.util.Iterator enumerator2 = ((global::java.util.ArrayList)dependentsArray).iterator();
								while (enumerator2.hasNext())
								{
									object current2 = enumerator2.next();
									this.fmDependents.add((string)current2);
								}
							}
							else
							{
								this.fmDependents.add(dependentsValue.ToString());
							}
						}
					}
				}
				this.lastModified = this.getStringProperty(content, CQConnectorInterface.JCR_LASTMODIFIED);
			}
			string owner = CQConnectorUtil.EMPTYSTRING;
			string status = CQConnectorUtil.EMPTYSTRING;
			if (CQConnectorInterface.CQIsCustomPackageInstalled(this.cmsSession))
			{
				string ownerAndStatus = MyHttpClient.GetOwnerAndFileStatus(this.cmsSession, NODEPATH);
				string[] array = global::java.lang.String.instancehelper_split(ownerAndStatus, CQConnectorUtil.OWNERSTATUSSEPARATOR);
				// The status text must split into exactly two parts, and the owner must not be
				// empty or the null marker; any other shape leaves owner and status empty.
				if (array != null && array.Length == 2 && !array[0].Equals(CQConnectorUtil.NULLSTRING) && !array[1].Equals(CQConnectorUtil.NULLSTRING) && !array[0].Equals(CQConnectorUtil.EMPTYSTRING) && array[0] != null && array[1] != null)
				{
					owner = array[0];
					status = array[1];
					// A locked status from the custom package forces checkedOut to true and
					// replaces the lockOwner read from the JSON.
					if (status.Equals(CQConnectorUtil.FILELOCKEDSTRING))
					{
						this.checkedOut = true;
						this.lockOwner = owner;
					}
				}
			}
			// For DAM types, checked-out state depends on lockOwner alone: any owner means checked
			// out, and no owner clears checkedOut. isStringDamType would throw if jcr:primaryType were
			// missing, since primaryType would be null.
			if (this.isStringDamType(primaryType))
			{
				if (this.lockOwner != null)
				{
					if (this.lockOwner.Equals(this.userId))
					{
						this.checkedOutByCurrentUser = true;
					}
					this.checkedOut = true;
				}
				else
				{
					this.checkedOut = false;
				}
			}
			else if (this.checkedOut && this.lockOwner != null && this.lockOwner.Equals(this.userId))
			{
				this.checkedOutByCurrentUser = true;
			}
			// Each top-level key whose value is a JSON object, except jcr:content, is treated as a
			// child name; for example, keys "a" (object), "jcr:content" (object) and "title"
			// (string) give the single child "a".
			global::java.util.Set set = ((global::java.util.HashMap)jsonObject).keySet();
			global::java.util.Iterator enumerator3 = ((global::java.lang.Iterable)set).iterator();
			while (enumerator3.hasNext())
			{
				object current3 = enumerator3.next();
				if (((global::java.util.HashMap)jsonObject).get(current3) is global::org.json.simple.JSONObject && !current3.ToString().Equals("jcr:content"))
				{
					this.children.add(current3.ToString());
				}
			}
		}

		private void getNodeInfo()
		{
			try
			{
				// The ".1.json" suffix asks Sling for the item's properties plus one level of
				// children as nested objects, and parseJson relies on that to find child names.
				string nodeJson = MyHttpClient.GetMetaDataInfoAsString(this.cmsSession, this.nodePath + ".1.json");
				if (nodeJson == null || nodeJson.Length == 0)
				{
					this.exist = false;
				}
				else
				{
					this.exist = true;
					global::org.json.simple.parser.JSONParser jSONParser = new global::org.json.simple.parser.JSONParser();
					global::org.json.simple.JSONObject jsonObject = (global::org.json.simple.JSONObject)jSONParser.parse(nodeJson);
					this.parseJson(jsonObject, this.nodePath);
					return;
				}
				return;
			}
			catch (global::System.Exception ex)
			{
				// An exception partway through parseJson leaves the fields set before it in place
				// while exist becomes false.
				CQConnectorUtil.WriteStackToLog(ex, this.nodePath);
				this.exist = false;
				return;
			}
		}

		private string getStringProperty(global::org.json.simple.JSONObject jsonObject, string property)
		{
			try
			{
				// A key whose JSON value is null makes ToString throw; the exception is logged and
				// null is returned, the same result as a missing key.
				if (jsonObject.containsKey(property))
				{
					return ((global::java.util.HashMap)jsonObject).get(property).ToString();
				}
			}
			catch (global::System.Exception ex)
			{
				CQConnectorUtil.WriteStringToLog(global::java.lang.Throwable.instancehelper_getMessage(ex));
			}
			return null;
		}

		private bool isStringDamType(string type)
		{
			// Compares without regard to case against the four DAM or folder type names; the type
			// must not be null.
			return type.Equals(CQConnectorInterface.DAM_ASSET, StringComparison.OrdinalIgnoreCase) || type.Equals(CQConnectorInterface.SLING_ORDERED_FOLDER, StringComparison.OrdinalIgnoreCase) || type.Equals(CQConnectorInterface.SLING_FOLDER, StringComparison.OrdinalIgnoreCase) || type.Equals(CQConnectorInterface.NT_FOLDER, StringComparison.OrdinalIgnoreCase);
		}

		private bool isNodeDamType(global::javax.jcr.Node thisnode)
		{
			// The JCR counterpart of isStringDamType; isNodeType also matches subtypes, and a
			// RepositoryException is left for isDamAsset to catch.
			return thisnode.isNodeType(CQConnectorInterface.DAM_ASSET) || thisnode.isNodeType(CQConnectorInterface.SLING_ORDERED_FOLDER) || thisnode.isNodeType(CQConnectorInterface.SLING_FOLDER) || thisnode.isNodeType(CQConnectorInterface.NT_FOLDER);
		}

		public virtual string getSession()
		{
			return this.cmsSession;
		}

		/// <summary>
		/// This re-reads the item. fmPreference, children, fmDependents and the checked-out-by-user
		/// flag start again; other fields missing from the new response keep their old values.
		/// </summary>
		public virtual void forceInit()
		{
			this.fmPreference.clear();
			this.children.clear();
			this.fmDependents.clear();
			this.checkedOutByCurrentUser = false;
			// init is not changed here, so a node that was never read is fetched now, and
			// ensureInit will not fetch it again afterwards.
			this.getNodeInfo();
		}

		public virtual global::javax.jcr.Node getNode()
		{
			return this.node;
		}

		public virtual void setNode(global::javax.jcr.Node newNode)
		{
			this.node = newNode;
		}

		/// <summary>
		/// Matches child names exactly and with case, and only direct children from the depth-one
		/// response.
		/// </summary>
		public virtual bool hasNode(string folderName)
		{
			this.ensureInit();
			global::java.util.Iterator enumerator = this.getChildren().iterator();
			while (enumerator.hasNext())
			{
				if (((string)enumerator.next()).Equals(folderName))
				{
					return true;
				}
			}
			return false;
		}

		public virtual string getVersionHistory()
		{
			this.ensureInit();
			return this.versionHistory;
		}
	}
