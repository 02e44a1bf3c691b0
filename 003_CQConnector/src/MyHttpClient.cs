using System;

public partial class MyHttpClient : java.lang.Object
{
	private static int MAX_PROPS;
	private const string LOCK_TOKEN_HEADER = "Lock-Token";
	public static string _METADATA_;
	private static java.util.concurrent.ConcurrentHashMap m_SessionHttpClientMap;
	private static string m_proxyType;
	private static string m_proxyServer;
	private static int m_proxyPort;

	public static bool InitHttpClient(string cmsSession, string server, string userName, string password, string workspace) {
		try {
			MyHttpClient.CustomHttpResponseInterceptor customHttpResponseInterceptor = new MyHttpClient.CustomHttpResponseInterceptor(cmsSession);
			java.net.URL uRL = new java.net.URL(server);
			java.lang.System.setProperty("https.protocols", "TLSv1,TLSv1.1,TLSv1.2");
			org.apache.http.impl.conn.PoolingHttpClientConnectionManager poolingHttpClientConnectionManager = new org.apache.http.impl.conn.PoolingHttpClientConnectionManager();
			poolingHttpClientConnectionManager.setMaxTotal(CQConnectorInterface.MYTHREADS);
			poolingHttpClientConnectionManager.setDefaultMaxPerRoute(CQConnectorInterface.MYTHREADS);
			org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = org.apache.http.impl.client.HttpClients.custom().setConnectionManager(poolingHttpClientConnectionManager).addInterceptorLast(customHttpResponseInterceptor)
				.build();
			org.apache.http.HttpHost httpHost = new org.apache.http.HttpHost(uRL.getHost(), uRL.getPort(), uRL.getProtocol());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url host  ").append(uRL.getHost()).toString());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url port ").append(uRL.getPort()).toString());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("url.getProtocol() ").append(uRL.getProtocol()).toString());
			org.apache.http.client.config.RequestConfig requestConfig = null;
			if (m_proxyType.Length != 0) {
				if (m_proxyType.Equals("http", StringComparison.OrdinalIgnoreCase)) {
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("proxy type is http").append(m_proxyType).toString());
					org.apache.http.HttpHost httpHost2 = new org.apache.http.HttpHost(m_proxyServer, m_proxyPort, "http");
					requestConfig = org.apache.http.client.config.RequestConfig.custom().setProxy(httpHost2).build();
				} else if (m_proxyType.Equals("https", StringComparison.OrdinalIgnoreCase)) {
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("proxy type is https").append(m_proxyType).toString());
					org.apache.http.HttpHost httpHost2 = new org.apache.http.HttpHost(m_proxyServer, m_proxyPort, "https");
					requestConfig = org.apache.http.client.config.RequestConfig.custom().setProxy(httpHost2).build();
				}
			}
			MyHttpClient.HttpRequestInfo obj = new MyHttpClient.HttpRequestInfo(closeableHttpClient, httpHost, new org.apache.http.auth.UsernamePasswordCredentials(userName, password), workspace, requestConfig);
			m_SessionHttpClientMap.put(cmsSession, obj);
			CQConnectorUtil.WriteStringToLog("InitHttpClient :: GetToken");
			string text = GetToken(cmsSession);
			if (text == null || text.Length == 0) {
				CQConnectorUtil.WriteStringToLog("InitHttpClient :: Login failed");
				LogoutHttpClient(cmsSession);
				return false;
			}
			obj.setLoginToken(text);
			string metaDataInfoAsString = GetMetaDataInfoAsString(cmsSession, "/.0.json");
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("InitHttpClient :: GetMetaDataInfoAsString ").append(metaDataInfoAsString).toString());
			if (metaDataInfoAsString != null) {
				java.lang.System.@out.println(metaDataInfoAsString);
				return true;
			}
			LogoutHttpClient(cmsSession);
		} catch (System.Exception ex) {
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
		string text = new java.lang.StringBuilder().append("/bin/security/authorizables.json?filter=").append(username).toString();
		try {
			CQConnectorUtil.WriteStringToLog("Trying to get user preference node", "nodeuri");
			string text2 = GetMetaDataInfoAsString(cmsSession, text);
			org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
			object obj = jSONParser.parse(text2);
			org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)obj;
			if (jSONObject.containsKey("authorizables")) {
				object @object = jSONObject.get("authorizables");
				if (@object is org.json.simple.JSONArray) {
					org.json.simple.JSONArray jSONArray = (org.json.simple.JSONArray)@object;
					for (int i = 0; i < jSONArray.size(); i++) {
						if (!(jSONArray.get(i) is org.json.simple.JSONObject)) {
							continue;
						}
						org.json.simple.JSONObject obj2 = (org.json.simple.JSONObject)jSONArray.get(i);
						if (obj2.containsKey("principal") && obj2.containsKey("type") && obj2.containsKey("home")) {
							object obj3 = obj2.get("home");
							string text3 = obj3.ToString();
							return text3;
						}
					}
				}
			}
		} catch (System.Exception ex) {
			java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex2 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex2, text);
		}
		CQConnectorUtil.WriteStringToLog("!!! GetPreferenceNodePath :: Response is BAD !!!", text);
		return null;
	}

	public static string GetUserID(string cmsSession) {
		try {
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("{GetUserID} cmsSession").append(cmsSession).toString());
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("{GetUserID} return value").append(((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getUserCredentials().getUserName()).toString());
			string text = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getUserCredentials().getUserName();
			return text;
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
		string text = new java.lang.StringBuilder().append(CQConnectorUtil.NULLSTRING).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(CQConnectorUtil.NULLSTRING).toString();
		string text2 = "";
		try {
			string text3 = org.apache.commons.httpclient.util.URIUtil.encodeQuery(new java.lang.StringBuilder().append(targetHost.toURI()).append("/bin/fmdita/versioncontrol").toString());
			text2 = text3;
			CustomPair pair = CQConnectorInterface.addToCache(path, text3);
			if (pair != null) {
				java.util.List list = pair.value;
				if (list != null && !list.isEmpty()) {
					string text4 = (string)list.get(list.size() - 1);
					return text4;
				}
			}
			org.apache.http.client.methods.HttpPost httpPost = new org.apache.http.client.methods.HttpPost(text3);
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus : HttpPost uri ").append(text3).toString());
			java.util.ArrayList arrayList2 = new java.util.ArrayList();
			arrayList2.add(new org.apache.http.message.BasicNameValuePair("_charset_", "utf-8"));
			arrayList2.add(new org.apache.http.message.BasicNameValuePair("operation", "lockstatus"));
			arrayList2.add(new org.apache.http.message.BasicNameValuePair("files", path));
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus : HttpPost BasicNameValuePair _charset_ utf-8 operation lockstatus files ").append(path).toString());
			org.apache.http.client.entity.UrlEncodedFormEntity urlEncodedFormEntity = new org.apache.http.client.entity.UrlEncodedFormEntity(arrayList2, "UTF-8");
			httpPost.setEntity(urlEncodedFormEntity);
			org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null) {
				httpPost.setConfig(requestConfig);
			}
			org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpPost, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("get owner and file status :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
			} catch (System.Exception ex4) {
				java.lang.Exception ex5 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex4, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex5 == null) {
					throw;
				}
				CQConnectorUtil.WriteStackToLog(ex5);
			}
			CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("GetOwnerAndFileStatus response=").append(httpResponse.ToString()).toString());
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			if (statusCode >= 200 && statusCode < 400) {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is GOOD = ").append(statusCode).toString(), text3);
				CQConnectorUtil.WriteStringToLog("HTTP getFileLockStatusAndOwner response is GOOD for path= ", path);
				org.apache.http.HttpEntity entity = httpResponse.getEntity();
				string text6 = org.apache.http.util.EntityUtils.toString(httpResponse.getEntity(), "UTF-8");
				CQConnectorUtil.WriteStringToLog("response", text6);
				if (!text6.Contains("\"status\":\"error\"")) {
					int num = text6.LastIndexOf('{');
					int num2 = text6.IndexOf('}');
					text6 = java.lang.String.instancehelper_substring(text6, num, num2 + 1);
					org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
					org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)jSONParser.parse(text6);
					string status = (string)jSONObject.get("status");
					string currentUser = (string)jSONObject.get("currentuser");
					string isOwner = (string)jSONObject.get("isOwner");
					string owner = (string)jSONObject.get("owner");
					if (!owner.Equals(CQConnectorUtil.EMPTYSTRING)) {
						text = new java.lang.StringBuilder().append(owner).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(status).toString();
					} else if (status.Equals(CQConnectorUtil.FILEUNLOCKEDSTRING) && owner.Equals(CQConnectorUtil.EMPTYSTRING)) {
						text = new java.lang.StringBuilder().append(currentUser).append(CQConnectorUtil.OWNERSTATUSSEPARATOR).append(status).toString();
					}
					CQConnectorUtil.WriteStringToLog("fileInfo current user is  ", currentUser);
					CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is = ").append(text6).toString(), text3);
					if (entity != null) {
						org.apache.http.util.EntityUtils.consume(entity);
					}
				} else {
					if (entity != null) {
						org.apache.http.util.EntityUtils.consume(entity);
					}
					CQConnectorUtil.WriteStringToLog("response", text6);
					CQConnectorUtil.WriteStringToLog("response has status error");
				}
			} else {
				CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder().append("HTTP getFileLockStatusAndOwner response is BAD = ").append(statusCode).toString(), text3);
				CQConnectorUtil.WriteStringToLog("HTTP getFileLockStatusAndOwner response is BAD for path= ", path);
			}
			org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
		} catch (System.Exception ex6) {
			java.lang.Exception ex7 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex6, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex7 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex7);
		}
		CQConnectorInterface.updateWithResponse(path, text2, false, new java.util.ArrayList(java.util.Arrays.asList(new string[] { text })));
		return text;
	}

	public static void LogoutHttpClient(string cmsSession) {
		try {
			m_SessionHttpClientMap.remove(cmsSession);
		} catch (System.Exception ex) {
			java.lang.Exception ex3 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex3 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex3);
		}
	}

	public static string GetVersionNodePath(string cmsSession, string nodePath, string version) {
		string text = null;
		try {
			string text2 = GetMetaDataInfoAsString(cmsSession, new java.lang.StringBuilder().append(nodePath).append(".version.json").toString());
			org.json.simple.parser.JSONParser jSONParser = new org.json.simple.parser.JSONParser();
			object obj = jSONParser.parse(text2);
			org.json.simple.JSONObject jSONObject = (org.json.simple.JSONObject)obj;
			object @object = jSONObject.get("versions");
			if (@object is org.json.simple.JSONArray) {
				org.json.simple.JSONArray jSONArray = (org.json.simple.JSONArray)@object;
				for (int i = 0; i < jSONArray.size(); i++) {
					if (!(jSONArray.get(i) is org.json.simple.JSONObject)) {
						continue;
					}
					org.json.simple.JSONObject obj2 = (org.json.simple.JSONObject)jSONArray.get(i);
					if (obj2.containsKey("version")) {
						string text4 = obj2.get("version").ToString();
						if (text4.Equals(version)) {
							if (obj2.containsKey("renditionsPath")) {
								text = obj2.get("renditionsPath").ToString();
							}
							break;
						}
					}
				}
			}
		} catch (System.Exception ex) {
			java.lang.Exception ex3 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex3 == null) {
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex3);
		}
		return text;
	}
}
