/*
 * Implements content-server requests on a shared HTTP client: listing a path's dependants,
 * downloading a node's metadata to a temporary file, choosing the upload and unlock routes, and
 * setting a version label by a form POST or by a WebDAV LABEL request. Every method looks up the
 * session's HttpRequestInfo in m_SessionHttpClientMap and takes from it the client, target host,
 * optional request config and execution context, so a session must be registered before any call.
 * Most methods log and swallow failures and return an empty list, false or null.
 */
using org.apache.commons.httpclient.util;
using org.apache.http;
using org.apache.http.client.config;
using org.apache.http.client.entity;
using org.apache.http.client.methods;
using org.apache.http.client.utils;
using org.apache.http.entity;
using org.apache.http.impl.client;
using org.apache.http.message;
using org.apache.http.protocol;
using org.apache.http.util;
using org.json.simple;
using org.json.simple.parser;

public partial class MyHttpClient : java.lang.Object
{
	public static java.util.List GetAllDependantsByBFS(string cmsSession, string path)
	{
		// These lookups sit outside the try block, so an unregistered session throws to the caller
		// here instead of producing an empty list.
		CloseableHttpClient client = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		java.util.ArrayList list = new java.util.ArrayList();
		// Stays empty if an exception occurs before the URI is built, so the final cache update
		// then receives an empty URI.
		string cacheUri = "";
		try
		{
			string requestUri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");
			java.util.ArrayList nameValues = new java.util.ArrayList();
			nameValues.add(new BasicNameValuePair("operation", "visit"));
			nameValues.add(new BasicNameValuePair("traverse", "bfs"));
			nameValues.add(new BasicNameValuePair("root", path));
			nameValues.add(new BasicNameValuePair("visitor", "path"));
			// The parameters are form-encoded into the query string; a root of "/a b" is sent as
			// root=%2Fa+b.
			requestUri = requestUri + "?" + URLEncodedUtils.format(nameValues, "utf-8");
			cacheUri = requestUri;
			HttpGet httpGet = new HttpGet(requestUri);
			// A non-null pair from the cache call ends the method before any request is made, and
			// its value is returned as the list.
			CustomPair customPair = CQConnectorInterface.addToCache(path, requestUri);
			if (customPair != null)
			{
				return customPair.value;
			}
			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpGet.setConfig(requestConfig);
			}
			HttpResponse httpResponse = client.execute(targetHost, httpGet, (HttpContext)((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog("is version api package installed :: response " + httpResponse.getStatusLine().getReasonPhrase());
			}
			catch (System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// Any 2xx or 3xx status counts as success, so a 302 is read as a good response.
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP GetAllDependantsByBFS response is GOOD = " + statusCode, requestUri);
				HttpEntity entity = httpResponse.getEntity();
				if (entity != null)
				{
					string responseText = EntityUtils.toString(entity, "UTF-8");
					CQConnectorUtil.WriteStringToLog("HTTP GetAllDependantsByBFS response =" + responseText);
					CQConnectorUtil.WriteStringToLog("HTTP GetAllDependantsByBFS Response = " + responseText);
					// Consuming the entity after it has been read into a string releases the
					// connection before parsing starts.
					EntityUtils.consume(entity);
					object parsed = new JSONParser().parse(responseText);
					// A body that is not a JSON object makes this cast throw, so the outer catch
					// logs it and the method returns the list gathered so far, which is empty.
					JSONObject json = (JSONObject)parsed;
					// Entries under "paths" come first and entries under "missing" are appended
					// after them; non-string elements are skipped. For
					// {"paths":["/a","/b"],"missing":["/c"]} the result is ["/a","/b","/c"].
					object value = json.get("paths");
					if (value is JSONArray)
					{
						JSONArray array = (JSONArray)value;
						for (int i = 0; i < array.size(); i++)
						{
							if (array.get(i) is string)
							{
								list.add((string)array.get(i));
							}
						}
					}
					value = json.get("missing");
					if (value is JSONArray)
					{
						JSONArray array = (JSONArray)value;
						for (int i = 0; i < array.size(); i++)
						{
							if (array.get(i) is string)
							{
								list.add((string)array.get(i));
							}
						}
					}
					// The parsed list is stored against the root path and request URI before it is
					// returned.
					CQConnectorInterface.updateWithResponse(path, requestUri, false, list);
					return list;
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP CommentStatusChange response is BAD = " + statusCode, requestUri);
				EntityUtils.consume(httpResponse.getEntity());
			}
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
		}
		// This is reached on a failed status, a null entity or an exception, and the list stored
		// and returned is whatever had been gathered.
		CQConnectorInterface.updateWithResponse(path, cacheUri, false, list);
		return list;
	}

	public static string GetMetaDataInfo(string cmsSession, string nodeuri, string fileName)
	{
		try
		{
			CQConnectorUtil.WriteStringToLog("Trying to get metadata", nodeuri);
			CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string requestUri = URIUtil.encodeQuery(targetHost.toURI() + nodeuri);
			// After encoding, a literal plus is turned into %2b so the server does not read it as
			// a space.
			HttpGet httpGet = new HttpGet(requestUri.Replace("+", "%2b"));
			CQConnectorUtil.WriteStringToLog("HttpGet GetMetaDataInfo :: uri " + requestUri);
			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpGet.setConfig(requestConfig);
			}
			HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpGet, (HttpContext)((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog("GetMetadataInfo:: response " + httpResponse.getStatusLine().getReasonPhrase());
			}
			catch (System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex, nodeuri);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			CQConnectorUtil.WriteStringToLog("Response status is: " + statusCode, nodeuri);
			if (statusCode >= 200 && statusCode < 400)
			{
				HttpEntity entity = httpResponse.getEntity();
				if (entity != null)
				{
					// The body is saved under the TEMP directory with the caller's file name, and
					// that full path is the return value; an existing file of that name is passed
					// to WriteToFile as is.
					string filePath = java.lang.System.getenv("TEMP") + "\\" + fileName;
					WriteToFile(entity.getContent(), filePath);
					EntityUtils.consume(entity);
					CQConnectorUtil.WriteStringToLog("Response is OK", nodeuri);
					return filePath;
				}
			}
			// Reached for a non-success status or a null entity; the method then logs the bad
			// response and returns null.
			EntityUtils.consume(httpResponse.getEntity());
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodeuri);
		}
		CQConnectorUtil.WriteStringToLog("!!! GetMetaDataInfo :: Response is BAD !!!", nodeuri);
		return null;
	}

	public static bool CreateFolder(string session, string parent, string folder, bool isDAM)
	{
		// Delegates to the five-argument overload with its final flag set to true.
		return CreateFolder(session, parent, folder, isDAM, true);
	}

	public static bool PutNodeContent(string cmsSession, string uri, string fileName, string comment, string type)
	{
		bool isCustomPackageInstalled = IsCustomPackageInstalled(cmsSession);
		bool result;
		// The type is compared case-sensitively and is only looked at when the custom package
		// reports installed; only "checkin" passes the comment on.
		if (isCustomPackageInstalled && type.Equals("checkin"))
		{
			CQConnectorUtil.WriteStringToLog("PutNodeContent is custom package and type equals checkin");
			result = PutNodeContentAEM(cmsSession, uri, fileName, true, comment);
		}
		else if (isCustomPackageInstalled && type.Equals("upload"))
		{
			CQConnectorUtil.WriteStringToLog("PutNodeContent is custom package and type equals upload");
			CQConnectorUtil.WriteStringToLog("!!! AEM Upload pt node content normal");
			// An upload on the custom package and every call without it take the same
			// four-argument route, so the comment is not sent.
			result = PutNodeContent(cmsSession, uri, fileName, true);
		}
		else
		{
			CQConnectorUtil.WriteStringToLog("PutNodeContent custom package not installed");
			result = PutNodeContent(cmsSession, uri, fileName, true);
		}
		return result;
	}

	public static bool UnlockNode(string cmsSession, string nodeName, string lockToken, bool ignoreLockTokens)
	{
		bool result;
		// With lock tokens honoured, the WebDAV unlock sends the caller's token; otherwise the
		// HTTP unlock needs only the node name.
		if (!ignoreLockTokens)
		{
			result = UnlockNodeWebdav(cmsSession, nodeName, lockToken);
		}
		else
		{
			result = UnlockNodeHttp(cmsSession, nodeName);
		}
		return result;
	}

	public static bool SetNodeVersionLabelHttp(string cmsSession, string nodeName, string label)
	{
		CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL: ", nodeName);
		try
		{
			CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string requestUri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/fmdita/versioncontrol");
			HttpPost httpPost = new HttpPost(requestUri);
			CQConnectorUtil.WriteStringToLog("{SetNodeVersionLabelHttp} HttpPost uri " + requestUri);
			java.util.ArrayList nameValues = new java.util.ArrayList();
			// The _charset_ field tells the server how to decode the form values; the node path
			// goes as filePath.
			nameValues.add(new BasicNameValuePair("_charset_", "utf-8"));
			nameValues.add(new BasicNameValuePair("filePath", nodeName));
			nameValues.add(new BasicNameValuePair("operation", "setVersionLabel"));
			nameValues.add(new BasicNameValuePair("label", label));
			CQConnectorUtil.WriteStringToLog("{SetNodeVersionLabelHttp} HttpPost basic name value pair _charset_ utf-8  filePath operation setVersionLabel label" + nodeName + label);
			UrlEncodedFormEntity urlEncodedFormEntity = new UrlEncodedFormEntity(nameValues, "UTF-8");
			httpPost.setEntity(urlEncodedFormEntity);
			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpPost.setConfig(requestConfig);
			}
			HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpPost, (HttpContext)((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog("setnodeversionlabelhttp :: response " + httpResponse.getStatusLine().getReasonPhrase());
			}
			catch (System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// The body is consumed before the status is checked, so the connection is released on
			// both outcomes.
			EntityUtils.consume(httpResponse.getEntity());
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL response is GOOD = " + statusCode, requestUri);
				return true;
			}
			CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL response is BAD = " + statusCode, requestUri);
			EntityUtils.consume(httpResponse.getEntity());
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodeName);
		}
		return false;
	}

	public static string SetNodeVersionLabelWebdav(string cmsSession, string nodeName, string label)
	{
		CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL: ", nodeName);
		try
		{
			CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string requestUri = URIUtil.encodeQuery(targetHost.toURI() + nodeName);
			CQConnectorUtil.WriteStringToLog("{SetNodeVersionLabelWebdav} HttpPost uri " + requestUri);
			// LabelMethod carries the WebDAV LABEL verb against the node's own URI, not a servlet
			// endpoint.
			MyHttpClient.LabelMethod labelMethod = new MyHttpClient.LabelMethod(java.net.URI.create(requestUri));
			// The label is escaped as XML text, so markup characters in it stay part of the label.
			string requestBody = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><D:label xmlns:D='DAV:'><D:set><D:label-name>" + System.Security.SecurityElement.Escape(label) + "</D:label-name></D:set>" + "</D:label>";
			CQConnectorUtil.WriteStringToLog("{SetNodeVersionLabelWebdav} HttpPost requestBody" + requestBody);
			StringEntity stringEntity = new StringEntity(requestBody, "UTF-8");
			stringEntity.setContentType("application/xml");
			labelMethod.setEntity(stringEntity);
			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				labelMethod.setConfig(requestConfig);
			}
			HttpResponse httpResponse = closeableHttpClient.execute(targetHost, labelMethod, (HttpContext)((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog("setnodeversionlabelwebdav :: response " + httpResponse.getStatusLine().getReasonPhrase());
			}
			catch (System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			EntityUtils.consume(httpResponse.getEntity());
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL response is GOOD, code = " + statusCode, nodeName);
				// On success the value of the first header named by LOCK_TOKEN_HEADER is returned
				// with its angle brackets removed, so "<abc>" becomes "abc". If that header is
				// absent, the null dereference is caught below and null is returned.
				BufferedHeader bufferedHeader = (BufferedHeader)httpResponse.getFirstHeader(LOCK_TOKEN_HEADER);
				return ((string)bufferedHeader.getValue()).Replace("<", "").Replace(">", "");
			}
			CQConnectorUtil.WriteStringToLog("HTTP SET VERSION LABEL response is BAD, code = " + statusCode, nodeName);
		}
		catch (System.Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodeName);
		}
		// Returned for a non-success status or any exception.
		return null;
	}
}
