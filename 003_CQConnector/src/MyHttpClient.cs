/*
 * Keeps one pooled Apache HttpClient per session key in a shared concurrent map and makes JSON
 * requests to a content server for that session. InitHttpClient must run first: it builds the
 * client, target host, credentials, workspace and optional proxy config, stores them under the
 * session key, then gets a login token and probes the root node, removing the entry again if
 * either step fails. The other methods look up the stored HttpRequestInfo by session key and read
 * values out of JSON replies, mostly fetched through GetMetaDataInfoAsString.
 * GetOwnerAndFileStatus also reads and fills a per-path response cache held by
 * CQConnectorInterface, and LogoutHttpClient drops the session's entry.
 */
using System;

public partial class MyHttpClient : java.lang.Object
{
	private static int MAX_PROPS;
	private const string LOCK_TOKEN_HEADER = "Lock-Token";
	public static string _METADATA_;
	/// <summary>
	/// Shared by all threads; keys are session strings and values are HttpRequestInfo. Entries are
	/// added only by InitHttpClient and removed by LogoutHttpClient.
	/// </summary>
	private static java.util.concurrent.ConcurrentHashMap m_SessionHttpClientMap;
	/// <summary>
	/// Compared case-insensitively with "http" and "https"; an empty value means no proxy, and any
	/// other value also leaves the request config null.
	/// </summary>
	private static string m_proxyType;
	private static string m_proxyServer;
	private static int m_proxyPort;

	public static bool InitHttpClient(string cmsSession, string server, string userName, string password, string workspace) {
		try {
			// One interceptor per session, built with the session key and added last to the
			// client's response interceptor chain.
			MyHttpClient.CustomHttpResponseInterceptor customHttpResponseInterceptor = new MyHttpClient.CustomHttpResponseInterceptor(cmsSession);
			java.net.URL serverUrl = new java.net.URL(server);
			// This is a JVM-wide system property, so it is set for the whole process and every
			// session, not only this client.
			java.lang.System.setProperty("https.protocols", "TLSv1,TLSv1.1,TLSv1.2");
			org.apache.http.impl.conn.PoolingHttpClientConnectionManager poolingHttpClientConnectionManager = new org.apache.http.impl.conn.PoolingHttpClientConnectionManager();
			// Total and per-route limits are both MYTHREADS; a session's requests all go to one
			// host, so the per-route limit is the effective cap.
			poolingHttpClientConnectionManager.setMaxTotal(CQConnectorInterface.MYTHREADS);
			poolingHttpClientConnectionManager.setDefaultMaxPerRoute(CQConnectorInterface.MYTHREADS);
			org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = org.apache.http.impl.client.HttpClients.custom().setConnectionManager(poolingHttpClientConnectionManager).addInterceptorLast(customHttpResponseInterceptor)
				.build();
			// getPort returns -1 when the URL has no explicit port, which HttpHost takes as the
			// scheme's default port.
			org.apache.http.HttpHost httpHost = new org.apache.http.HttpHost(serverUrl.getHost(), serverUrl.getPort(), serverUrl.getProtocol());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url host  ").append(serverUrl.getHost()).toString());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url port ").append(serverUrl.getPort()).toString());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url.getProtocol() ").append(serverUrl.getProtocol()).toString());
			// Stays null when no proxy applies; later requests attach a config only when it is
			// non-null.
			org.apache.http.client.config.RequestConfig requestConfig = null;
			if (m_proxyType.Length != 0) {
				if (m_proxyType.Equals("http", StringComparison.OrdinalIgnoreCase)) {
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("proxy type is http").append(m_proxyType).toString());
					org.apache.http.HttpHost proxyHost = new org.apache.http.HttpHost(m_proxyServer, m_proxyPort, "http");
					requestConfig = org.apache.http.client.config.RequestConfig.custom().setProxy(proxyHost).build();
				} else if (m_proxyType.Equals("https", StringComparison.OrdinalIgnoreCase)) {
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("proxy type is https").append(m_proxyType).toString());
					org.apache.http.HttpHost proxyHost = new org.apache.http.HttpHost(m_proxyServer, m_proxyPort, "https");
					requestConfig = org.apache.http.client.config.RequestConfig.custom().setProxy(proxyHost).build();
				}
			}
			MyHttpClient.HttpRequestInfo requestInfo = new MyHttpClient.HttpRequestInfo(closeableHttpClient, httpHost, new org.apache.http.auth.UsernamePasswordCredentials(userName, password), workspace, requestConfig);
			// Stored before the token request, because GetToken is given only the session key.
			m_SessionHttpClientMap.put(cmsSession, requestInfo);
			CQConnectorUtil.WriteStringToLog("InitHttpClient :: GetToken");
			string loginToken = GetToken(cmsSession);
			// A null or empty token counts as a failed login; the entry is removed so no
			// half-initialised session remains in the map.
			if (loginToken == null || loginToken.Length == 0) {
				CQConnectorUtil.WriteStringToLog("InitHttpClient :: Login failed");
				LogoutHttpClient(cmsSession);
				return false;
			}
			requestInfo.setLoginToken(loginToken);
			// Probes the server root at depth 0; any non-null body means the session works,
			// otherwise the code falls through to logout and returns false.
			string metaDataInfoAsString = GetMetaDataInfoAsString(cmsSession, "/.0.json");
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("InitHttpClient :: GetMetaDataInfoAsString ").append(metaDataInfoAsString).toString());
			if (metaDataInfoAsString != null) {
				java.lang.System.@out.println(metaDataInfoAsString);
				return true;
			}
			LogoutHttpClient(cmsSession);
		} catch (System.Exception ex) {
			// Maps the caught .NET exception to a Java exception; if it does not map it is
			// rethrown unchanged, otherwise it is logged and the session entry removed.
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2);
			LogoutHttpClient(cmsSession);
		}
		return false;
	}

	public static string GetPreferenceNodePath(string cmsSession, string username) {
		// The username goes into the filter query parameter exactly as passed.
		string requestUri = new java.lang.StringBuilder().append("/bin/security/authorizables.json?filter=").append(username).toString();
		try {
			CQConnectorUtil.WriteStringToLog("Trying to get user preference node", "nodeuri");
			string responseBody = GetMetaDataInfoAsString(cmsSession, requestUri);
			org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
			org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)jSONParser.parse(responseBody);
			if (jSONObject.containsKey("authorizables")) {
				object authorizables = jSONObject.get("authorizables");
				if (authorizables is org.json.simple.JSONArray) {
					org.json.simple.JSONArray jSONArray = (org.json.simple.JSONArray)authorizables;
					for (int i = 0; i < jSONArray.size(); i++) {
						if (!(jSONArray.get(i) is org.json.simple.JSONObject)) {
							continue;
						}
						org.json.simple.JSONObject authorizable = (org.json.simple.JSONObject)jSONArray.get(i);
						// The first array element that is an object holding all of "principal",
						// "type" and "home" wins, and its "home" value is returned as text;
						// elements lacking any of these keys are skipped.
						if (authorizable.containsKey("principal") && authorizable.containsKey("type") && authorizable.containsKey("home")) {
							return authorizable.get("home").ToString();
						}
					}
				}
			}
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			// A failed request or unparsable body is logged with the URI, and the method then
			// returns null.
			CQConnectorUtil.WriteStackToLog(ex2, requestUri);
		}
		CQConnectorUtil.WriteStringToLog("!!! GetPreferenceNodePath :: Response is BAD !!!", requestUri);
		return null;
	}

	public static string GetUserID(string cmsSession) {
		try {
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("{GetUserID} cmsSession").append(cmsSession).toString());
			// The user ID is the username stored in the session's credentials; an unknown session
			// throws inside the try and yields null.
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("{GetUserID} return value").append(((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getUserCredentials().getUserName()).toString());
			return ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getUserCredentials().getUserName();
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2);
			return null;
		}
	}

	public static bool PathExists(string session, string path) {
		// For path "/content/a" this requests "/content/a.1.json"; any non-null body counts as the
		// path existing.
		if (GetMetaDataInfoAsString(session, new java.lang.StringBuilder().append(path).append(".1.json").toString()) != null) {
			return true;
		}
		return false;
	}

	public static string GetMetaDataInfoAsString(string cmsSession, string nodeuri) {
		return GetMetaDataInfoAsString(cmsSession, nodeuri, true);
	}

	public static string GetOwnerAndFileStatus(string cmsSession, string path) {
		org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		org.apache.http.HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		// Default result, NULLSTRING, separator, NULLSTRING, returned and cached when the request
		// fails or the reply has nothing usable.
		string ownerAndStatus = new java.lang.StringBuilder().append(CQConnectorUtil.NULLSTRING).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(CQConnectorUtil.NULLSTRING).toString();
		string cacheUri = "";
		try {
			// The encoded versioncontrol URL doubles as the cache key alongside the file path.
			string requestUri = org.apache.commons.httpclient.util.URIUtil.encodeQuery(new java.lang.StringBuilder().append(targetHost.toURI()).append("/bin/fmdita/versioncontrol").toString());
			cacheUri = requestUri;
			// When the cache already holds a non-empty list for this path and URI, its last
			// element is returned with no request; otherwise the result is stored by
			// updateWithResponse at the end.
			CustomPair pair = CQConnectorInterface.addToCache(path, requestUri);
			if (pair != null) {
				java.util.List list = pair.value;
				if (list != null && !list.isEmpty()) {
					return (string)list.get(list.size() - 1);
				}
			}
			org.apache.http.client.methods.HttpPost httpPost = new org.apache.http.client.methods.HttpPost(requestUri);
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus : HttpPost uri ").append(requestUri).toString());
			java.util.ArrayList formParams = new java.util.ArrayList();
			formParams.add(new org.apache.http.message.BasicNameValuePair("_charset_", "utf-8"));
			// Form body asks the endpoint for the lock status of the single file given by path.
			formParams.add(new org.apache.http.message.BasicNameValuePair("operation", "lockstatus"));
			formParams.add(new org.apache.http.message.BasicNameValuePair("files", path));
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus : HttpPost BasicNameValuePair _charset_ utf-8 operation lockstatus files ").append(path).toString());
			org.apache.http.client.entity.UrlEncodedFormEntity urlEncodedFormEntity = new org.apache.http.client.entity.UrlEncodedFormEntity(formParams, "UTF-8");
			httpPost.setEntity(urlEncodedFormEntity);
			org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null) {
				httpPost.setConfig(requestConfig);
			}
			org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpPost, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("get owner and file status :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
			} catch (System.Exception ex) {
				java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex2 == null) {
					throw;
				}
				CQConnectorUtil.WriteStackToLog(ex2);
			}
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus response=").append(httpResponse.ToString()).toString());
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// Any 2xx or 3xx status is treated as success; other codes keep the default result.
			if (statusCode >= 200 && statusCode < 400) {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is GOOD = ").append(statusCode).toString(), requestUri);
				CQConnectorUtil.WriteStringToLog("HTTP getFileLockStatusAndOwner response is GOOD for path= ", path);
				org.apache.http.HttpEntity entity = httpResponse.getEntity();
				string responseBody = org.apache.http.util.EntityUtils.toString(httpResponse.getEntity(), "UTF-8");
				CQConnectorUtil.WriteStringToLog("response", responseBody);
				// A body containing "status":"error" keeps the default result.
				if (!responseBody.Contains("\"status\":\"error\"")) {
					// Cuts from the last '{' to the first '}' inclusive; for a flat body such as
					// {"status":"x","owner":""} both indexes land on the outer braces and the
					// whole object is kept.
					int jsonStart = responseBody.LastIndexOf('{');
					int jsonEnd = responseBody.IndexOf('}');
					responseBody = java.lang.String.instancehelper_substring(responseBody, jsonStart, jsonEnd + 1);
					org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
					org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)jSONParser.parse(responseBody);
					string status = (string)jSONObject.get("status");
					string currentUser = (string)jSONObject.get("currentuser");
					string isOwner = (string)jSONObject.get("isOwner");
					string owner = (string)jSONObject.get("owner");
					// Non-empty owner gives owner + separator + status; an empty owner with the
					// unlocked status gives currentuser + separator + status, e.g. currentuser
					// "u1" gives "u1" + separator + status; an empty owner with any other status
					// keeps the default.
					if (!owner.Equals(CQConnectorUtil.EMPTYSTRING)) {
						ownerAndStatus = new java.lang.StringBuilder().append(owner).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(status).toString();
					} else if (status.Equals(CQConnectorUtil.FILEUNLOCKEDSTRING) && owner.Equals(CQConnectorUtil.EMPTYSTRING)) {
						ownerAndStatus = new java.lang.StringBuilder().append(currentUser).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(status).toString();
					}
					CQConnectorUtil.WriteStringToLog("fileInfo current user is  ", currentUser);
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is = ").append(responseBody).toString(), requestUri);
					if (entity != null) {
						org.apache.http.util.EntityUtils.consume(entity);
					}
				} else {
					if (entity != null) {
						org.apache.http.util.EntityUtils.consume(entity);
					}
					CQConnectorUtil.WriteStringToLog("response", responseBody);
					CQConnectorUtil.WriteStringToLog("response has status error");
				}
			} else {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is BAD = ").append(statusCode).toString(), requestUri);
				CQConnectorUtil.WriteStringToLog("HTTP getFileLockStatusAndOwner response is BAD for path= ", path);
			}
			// Drains the response entity on every status path so the pooled connection can be
			// reused.
			org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2);
		}
		// Every outcome that reaches here, including the default, is written to the cache;
		// cacheUri is still empty if building the URI threw.
		CQConnectorInterface.updateWithResponse(path, cacheUri, false, new java.util.ArrayList(java.util.Arrays.asList(new string[] { ownerAndStatus })));
		return ownerAndStatus;
	}

	public static void LogoutHttpClient(string cmsSession) {
		try {
			// Removing a key that is not present does nothing, so calling logout twice is
			// harmless.
			m_SessionHttpClientMap.remove(cmsSession);
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2);
		}
	}

	public static string GetVersionNodePath(string cmsSession, string nodePath, string version) {
		string renditionsPath = null;
		try {
			// Asks for the node's version list at nodePath + ".version.json".
			string responseBody = GetMetaDataInfoAsString(cmsSession, new java.lang.StringBuilder().append(nodePath).append(".version.json").toString());
			org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
			org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)jSONParser.parse(responseBody);
			object versions = jSONObject.get("versions");
			if (versions is org.json.simple.JSONArray) {
				org.json.simple.JSONArray jSONArray = (org.json.simple.JSONArray)versions;
				for (int i = 0; i < jSONArray.size(); i++) {
					if (!(jSONArray.get(i) is org.json.simple.JSONObject)) {
						continue;
					}
					org.json.simple.JSONObject versionJson = (org.json.simple.JSONObject)jSONArray.get(i);
					// The loop stops at the first entry whose "version" text equals the requested
					// one; its "renditionsPath" is returned if present, else null, and null is
					// also returned when no entry matches or on any error.
					if (versionJson.containsKey("version")) {
						string versionName = versionJson.get("version").ToString();
						if (versionName.Equals(version)) {
							if (versionJson.containsKey("renditionsPath")) {
								renditionsPath = versionJson.get("renditionsPath").ToString();
							}
							break;
						}
					}
				}
			}
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2);
		}
		return renditionsPath;
	}
}
