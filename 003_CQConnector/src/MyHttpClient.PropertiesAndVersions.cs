/*
 * Sends property updates to a content server and reads version and reference data back as JSON,
 * sharing one session's HTTP client, target host, optional request config and context, all looked
 * up in m_SessionHttpClientMap by session key. UpdateProperties turns a map of property lists into
 * form-encoded POSTs sent in batches. The version readers and GetNodeVersionLabels build a
 * selector path and hand it to GetMetaDataInfoAsString. GetAllDependantsByBFSLevel1 first asks
 * CQConnectorInterface for a cached answer and records every outcome back there. Failures are
 * logged rather than thrown, except exceptions that do not map to java.lang.Exception, which are
 * rethrown.
 */
using System;
using java.lang;
using java.util;
using java.util.concurrent;
using org.apache.commons.httpclient.util;
using org.apache.http;
using org.apache.http.client.config;
using org.apache.http.client.entity;
using org.apache.http.client.methods;
using org.apache.http.client.utils;
using org.apache.http.impl.client;
using org.apache.http.message;
using org.apache.http.util;
using org.json.simple;
using org.json.simple.parser;

public partial class MyHttpClient : java.lang.Object
{
	/// <summary>
	/// Posts every entry of propsMap to nodePath as form fields, sending a batch whenever the
	/// pending list grows past MAX_PROPS and the remainder at the end. Returns true only if every
	/// post gets a status from 200 to 399; a failed batch is logged and the rest is still posted.
	/// </summary>
	public static bool UpdateProperties(string cmsSession, string nodePath, ConcurrentHashMap propsMap)
	{
		// These are declared before the setup try so that the batch loop and the final post can
		// use them after setup succeeds.
		CloseableHttpClient closeableHttpClient = null;
		HttpHost targetHost = null;
		HttpPost httpPost = null;
		java.util.ArrayList arrayList = null;
		java.util.Iterator iterator = null;
		bool batchFailed = false;
		try
		{
			// If cmsSession has no entry in the map, this lookup fails, and the catch below logs
			// it and returns false before anything is posted.
			closeableHttpClient = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getClient();
			targetHost = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			// One HttpPost is built here and reused for every batch. Only its entity, and possibly
			// its config, is replaced before each execute.
			httpPost = new HttpPost(URIUtil.encodeQuery(new StringBuilder().append(targetHost.toURI()?.ToString()).append(nodePath).toString()));
			CQConnectorUtil.WriteStringToLog(new StringBuilder().append("{UpdateProperties} HttpPost uri ").append(targetHost.toURI()).append(nodePath).toString());
			arrayList = new java.util.ArrayList();
			((java.util.List)arrayList).add((java.lang.Object)new BasicNameValuePair("_charset_", "utf-8"));
			iterator = propsMap.entrySet().iterator();
		}
		catch (System.Exception exception)
		{
			// Only exceptions that map to java.lang.Exception are logged and turned into false;
			// anything else is rethrown to the caller.
			java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex == null)
			{
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex);
			CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is BAD");
			return false;
		}
		// Each entry is handled in its own try. An exception on any entry returns false at once,
		// even though earlier batches may already have been posted and applied.
		while (iterator.hasNext())
		{
			try
			{
				java.util.Map.Entry entry = (java.util.Map.Entry)iterator.next();
				// An empty value list becomes a field with a null value, which form encoding
				// writes as a bare name. For example, {"tags": []} produces "tags" rather than
				// "tags=…".
				if (((java.util.Collection)entry.getValue()).size() == 0)
				{
					((java.util.List)arrayList).add((java.lang.Object)new BasicNameValuePair((string)entry.getKey(), null));
					CQConnectorUtil.WriteStringToLog("HTTP UPDATE REMOVING PROPERTY", (string)entry.getKey());
				}
				else
				{
					// Non-empty values must be an ArrayList of strings. Any other collection or
					// element type throws here and ends the update with false.
					java.util.Iterator iterator2 = ((java.util.ArrayList)entry.getValue()).iterator();
					while (iterator2.hasNext())
					{
						string value = (string)iterator2.next();
						arrayList.add(new BasicNameValuePair((string)entry.getKey(), value));
						CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP UPDATE PROPERTIES: value = ").append(value).toString(), (string)entry.getKey());
					}
				}
				// The size is checked only after all of an entry's values are added, so a batch
				// can exceed MAX_PROPS. If MAX_PROPS were 10 and the list held 9 pairs, an entry
				// with 3 values would make 12 > 10, and all 12 would go in one post.
				if (((java.util.Collection)arrayList).size() > MyHttpClient.MAX_PROPS)
				{
					UrlEncodedFormEntity urlEncodedFormEntity = new UrlEncodedFormEntity((java.util.List)arrayList, "UTF-8");
					httpPost.setEntity((HttpEntity)urlEncodedFormEntity);
					// The request config is read from the session on each post and applied only
					// when present; otherwise the post keeps whatever config it already had.
					RequestConfig requestConfig = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
					if (requestConfig != null)
					{
						httpPost.setConfig(requestConfig);
					}
					HttpResponse httpResponse = closeableHttpClient.execute(targetHost, (HttpRequest)httpPost, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getContext());
					try
					{
						// The reason phrase is logged in its own try, so a failure while logging
						// does not stop the batch from being checked.
						CQConnectorUtil.WriteStringToLog(new StringBuilder().append("update properties :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
					}
					catch (System.Exception exception)
					{
						java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
						if (ex == null)
						{
							throw;
						}
						CQConnectorUtil.WriteStackToLog(ex);
					}
					int statusCode = httpResponse.getStatusLine().getStatusCode();
					// The response body is consumed before the next execute so the connection can
					// be reused by the following batch or the final post.
					EntityUtils.consume(httpResponse.getEntity());
					CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP UPDATE PROPERTIES: Response status is: ").append(statusCode).toString());
					// A failing status on an intermediate batch is remembered for the result, and
					// the loop goes on with the next entries.
					if (statusCode >= 200 && statusCode < 400)
					{
						CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is OK");
					}
					else
					{
						batchFailed = true;
					}
					// A fresh list replaces the sent one, so no pair is posted twice.
					arrayList = new java.util.ArrayList();
					((java.util.List)arrayList).add((java.lang.Object)new BasicNameValuePair("_charset_", "utf-8"));
				}
			}
			catch (System.Exception exception)
			{
				java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
				CQConnectorUtil.WriteStackToLog(ex);
				CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is BAD");
				return false;
			}
		}
		// The remaining list is always posted, even if it holds only _charset_. That happens for
		// an empty propsMap or when the last entry triggered a batch.
		try
		{
			UrlEncodedFormEntity urlEncodedFormEntity2 = new UrlEncodedFormEntity((java.util.List)arrayList, "UTF-8");
			httpPost.setEntity((HttpEntity)urlEncodedFormEntity2);
			RequestConfig requestConfig2 = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig2 != null)
			{
				httpPost.setConfig(requestConfig2);
			}
			HttpResponse httpResponse2 = closeableHttpClient.execute(targetHost, (HttpRequest)httpPost, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getContext());
			int statusCode2 = httpResponse2.getStatusLine().getStatusCode();
			EntityUtils.consume(httpResponse2.getEntity());
			CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP UPDATE PROPERTIES: Response status is: ").append(statusCode2).toString());
			if (statusCode2 >= 200 && statusCode2 < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is OK");
				// Success here still reports false if any earlier batch returned a status outside
				// 200–399.
				return !batchFailed;
			}
		}
		catch (System.Exception exception)
		{
			java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex == null)
			{
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex);
		}
		// This is reached when the final post returns a status outside 200–399 or throws.
		CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is BAD");
		return false;
	}

	/// <summary>
	/// Returns the raw text fetched for path + ".0.json" without parsing it. For example,
	/// "/content/a" becomes "/content/a.0.json".
	/// </summary>
	public static string GetNodeVersionLabels(string session, string path)
	{
		return MyHttpClient.GetMetaDataInfoAsString(session, new StringBuilder().append(path).append(".0.json").toString());
	}

	/// <summary>
	/// Fetches nodePath + ".version.json" and returns the renditionsPath of the first "versions"
	/// element that has one. It returns null if no element has it, if "versions" is not an array,
	/// or if the fetch or parse throws.
	/// </summary>
	public static string GetAnyVersionNodePath(string cmsSession, string nodePath)
	{
		string result = null;
		try
		{
			string metaDataInfoAsString = MyHttpClient.GetMetaDataInfoAsString(cmsSession, new StringBuilder().append(nodePath).append(".version.json").toString());
			CQConnectorUtil.WriteStringToLog(new StringBuilder().append("VersionJson:").append(metaDataInfoAsString).toString());
			JSONParser jSONParser = new JSONParser();
			// Text that does not parse, or that parses to something other than an object, throws
			// here, and the method returns null.
			JSONObject jSONObject = (JSONObject)jSONParser.parse(metaDataInfoAsString);
			object versions = jSONObject.get("versions");
			if (versions is JSONArray)
			{
				JSONArray jSONArray = (JSONArray)versions;
				for (int i = 0; i < jSONArray.size(); i++)
				{
					if (jSONArray.get(i) is JSONObject)
					{
						JSONObject versionJson = (JSONObject)jSONArray.get(i);
						if (versionJson.containsKey("renditionsPath"))
						{
							// The first match wins, so later versions with a renditionsPath are
							// ignored.
							result = java.lang.Object.instancehelper_toString(versionJson.get("renditionsPath"));
							CQConnectorUtil.WriteStringToLog(new StringBuilder().append("versionRenditionPath:").append(result).toString());
							break;
						}
					}
				}
			}
		}
		catch (System.Exception exception)
		{
			java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex == null)
			{
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex);
		}
		return result;
	}

	/// <summary>
	/// Reads the same ".version.json" data and collects one pair per version that has a "comment",
	/// with the comment as the name and the id as the value.
	/// </summary>
	public static java.util.List GetAnyVersionCommentsNodePath(string cmsSession, string nodePath)
	{
		java.util.ArrayList arrayList = null;
		try
		{
			string metaDataInfoAsString = MyHttpClient.GetMetaDataInfoAsString(cmsSession, new StringBuilder().append(nodePath).append(".version.json").toString());
			CQConnectorUtil.WriteStringToLog(new StringBuilder().append("VersionJson:").append(metaDataInfoAsString).toString());
			JSONParser jSONParser = new JSONParser();
			JSONObject jSONObject = (JSONObject)jSONParser.parse(metaDataInfoAsString);
			object versions = jSONObject.get("versions");
			// The list is created only after a successful parse. A failure in the fetch or parse
			// returns null rather than an empty list; a failure later returns the pairs gathered
			// so far.
			arrayList = new java.util.ArrayList();
			if (versions is JSONArray)
			{
				JSONArray jSONArray = (JSONArray)versions;
				for (int i = 0; i < jSONArray.size(); i++)
				{
					if (jSONArray.get(i) is JSONObject)
					{
						JSONObject versionJson = (JSONObject)jSONArray.get(i);
						if (versionJson.containsKey("comment"))
						{
							string comment = java.lang.Object.instancehelper_toString(versionJson.get("comment"));
							string versionId = java.lang.Object.instancehelper_toString(versionJson.get("id"));
							CQConnectorUtil.WriteStringToLog(new StringBuilder().append("comment:").append(comment).append("id ").append(versionId).toString());
							arrayList.add(new BasicNameValuePair(comment, versionId));
						}
					}
				}
			}
		}
		catch (System.Exception exception)
		{
			java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex == null)
			{
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex);
		}
		return arrayList;
	}

	public static java.util.List GetAllDependantsByBFSLevel1(string cmsSession, string path)
	{
		// Unlike the other methods, this session lookup sits outside the try, so a missing session
		// surfaces to the caller instead of being logged.
		CloseableHttpClient client = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		java.util.ArrayList arrayList = new java.util.ArrayList();
		string cacheUri = "";
		try
		{
			string requestUri = URIUtil.encodeQuery(new StringBuilder().append(targetHost.toURI()?.ToString()).append("/bin/publishlistener").toString());
			java.util.ArrayList queryParams = new java.util.ArrayList();
			queryParams.add(new BasicNameValuePair("operation", "visit"));
			queryParams.add(new BasicNameValuePair("traverse", "DIRECTNONKEYEDREFS"));
			queryParams.add(new BasicNameValuePair("root", path));
			queryParams.add(new BasicNameValuePair("visitor", "path"));
			// The query is appended in the order operation, traverse, root, visitor, and the
			// values are form-encoded in UTF-8. The full URI also serves as the cache key below.
			requestUri = new StringBuilder().append(requestUri).append("?").append(URLEncodedUtils.format(queryParams, "utf-8")).toString();
			cacheUri = requestUri;
			// A non-null result means an answer for this path and URI is already held; its value
			// is returned without sending a request.
			CustomPair customPair = CQConnectorInterface.addToCache(path, requestUri);
			if (customPair != null)
			{
				return customPair.value;
			}
			HttpGet httpGet = new HttpGet(requestUri);
			RequestConfig requestConfig = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpGet.setConfig(requestConfig);
			}
			HttpResponse httpResponse = client.execute(targetHost, (HttpRequest)httpGet, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().append("is version api package installed :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
			}
			catch (System.Exception exception)
			{
				java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// Both 2xx and 3xx count as success. Any other status is logged, its body consumed,
			// and the method falls through to return an empty list.
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP GetAllDependantsByBFS response is GOOD = ").append(statusCode).toString(), requestUri);
				HttpEntity entity = httpResponse.getEntity();
				// A success response with no entity skips parsing and reaches the final update
				// with an empty list.
				if (entity != null)
				{
					string responseBody = EntityUtils.toString(entity, "UTF-8");
					CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP GetAllDependantsByBFS Response = ").append(responseBody).toString());
					EntityUtils.consume(entity);
					JSONParser jSONParser = new JSONParser();
					JSONObject jSONObject = (JSONObject)jSONParser.parse(responseBody);
					// Strings from "paths" are added first and then those from "missing", in array
					// order. Non-string elements and a missing or non-array key are skipped.
					object refs = jSONObject.get("paths");
					if (refs is JSONArray)
					{
						JSONArray jSONArray = (JSONArray)refs;
						for (int i = 0; i < jSONArray.size(); i++)
						{
							if (jSONArray.get(i) is string)
							{
								arrayList.add(java.lang.Object.instancehelper_toString(jSONArray.get(i)));
							}
						}
					}
					refs = jSONObject.get("missing");
					if (refs is JSONArray)
					{
						JSONArray jSONArray = (JSONArray)refs;
						for (int i = 0; i < jSONArray.size(); i++)
						{
							if (jSONArray.get(i) is string)
							{
								arrayList.add(java.lang.Object.instancehelper_toString(jSONArray.get(i)));
							}
						}
					}
					// The result is recorded under the same path and URI that were checked before
					// the request.
					CQConnectorInterface.updateWithResponse(path, cacheUri, false, arrayList);
					return arrayList;
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().append("HTTP CommentStatusChange response is BAD = ").append(statusCode).toString(), requestUri);
				EntityUtils.consume(httpResponse.getEntity());
			}
		}
		catch (System.Exception exception)
		{
			java.lang.Exception ex = IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(exception, IKVM.Runtime.ByteCodeHelper.MapFlags.None);
			if (ex == null)
			{
				throw;
			}
			CQConnectorUtil.WriteStackToLog(ex);
		}
		// This is reached after a bad status, a null entity or an exception. Whatever was
		// collected, usually an empty list, is recorded and returned.
		CQConnectorInterface.updateWithResponse(path, cacheUri, false, arrayList);
		return arrayList;
	}
}
