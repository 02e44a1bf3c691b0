/*
 * Sends HTTP requests for a session to its content server, through the shared
 * m_SessionHttpClientMap, which maps a cmsSession key to a HttpRequestInfo holding the client,
 * target host, optional RequestConfig and execution context. Each request method builds a URL from
 * the target host plus a node path and applies the config only when one exists. It then executes
 * with the session's context and treats any status from 200 to 399 as success. Results are a
 * downloaded file, values read from a user's metadata entry, form posts of preference values, or
 * comment text. Most failures are logged and become false, an empty result or a no-op instead of
 * being thrown.
 */
using System;
using org.apache.commons.httpclient.util;
using org.apache.commons.io;
using org.apache.http;
using org.apache.http.client.config;
using org.apache.http.client.entity;
using org.apache.http.client.methods;
using org.apache.http.impl.client;
using org.apache.http.util;
using org.apache.http.client.utils;
using org.json.simple;
using org.json.simple.parser;
using org.apache.http.message;
using BasicNameValuePair = org.apache.http.message.BasicNameValuePair;
using CloseableHttpClient = org.apache.http.impl.client.CloseableHttpClient;
using NameValuePair = org.apache.http.NameValuePair;

public partial class MyHttpClient
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static bool GetNodeContent(String cmsSession, String nodeuri, String fileName)
	{
		try
		{
			CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE: " + fileName, nodeuri);
			// A cmsSession with no map entry makes this lookup fail, and the outer catch logs it
			// and turns it into false.
			CloseableHttpClient client = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			String url = URIUtil.encodeQuery(targetHost.toURI() + nodeuri);

			// The '+' replacement runs after encodeQuery, so a literal '+' in the node path is
			// sent as %2b; the URL logged on the next line is the form before this replacement.
			HttpGet httpget = new HttpGet(url.Replace("+", "%2b"));
			CQConnectorUtil.WriteStringToLog("GetNodeContent ::HttpGet uri " + url);

			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpget.setConfig(requestConfig);
			}
			HttpResponse httpResponse = client.execute(targetHost, httpget, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			// Wrapped in its own try so a failure while logging the reason phrase does not abort
			// the download.
			try
			{
				CQConnectorUtil.WriteStringToLog("GetNodeContent :: response " + httpResponse.getStatusLine().getReasonPhrase());
			}
			catch (Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex, nodeuri);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// Both 2xx and 3xx count as good, so 304 takes this branch while 404 or 500 goes to
			// the else branch.
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE response is GOOD = " + statusCode, nodeuri);
				HttpEntity httpEntity = httpResponse.getEntity();
				java.io.File file = new java.io.File(fileName);
				// Renaming an existing file to its own path serves as a check that it can be
				// replaced; if that fails, the body is drained and false is returned without
				// touching the file.
				if (file.exists() && !file.renameTo(file))
				{
					EntityUtils.consume(httpEntity);
					CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE not written to file PASS due to permissions", nodeuri);
					return false;
				}

				// A response with no entity falls through to the FAIL log and the final return
				// false.
				if (httpEntity != null)
				{
					WriteToFile(httpEntity.getContent(), fileName);
					EntityUtils.consume(httpEntity);
					CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE written to file PASS", nodeuri);
					return true;
				}
				CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE written to file FAIL", nodeuri);
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP DOWNLOAD FILE response is BAD = " + statusCode, nodeuri);
				// The body of a bad response is still drained so the connection is released before
				// returning false.
				EntityUtils.consume(httpResponse.getEntity());
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex, nodeuri);
		}
		// Reached on a bad status, a missing entity, or any exception thrown above.
		return false;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static java.util.List GetGroupPreferenceNodeInfo(string cmsSession, string nodePath, string userId)
	{
		// Returned in every case, so callers get an empty list rather than null when the key is
		// absent or parsing fails.
		java.util.ArrayList stringArrayList = new java.util.ArrayList();

		try
		{
			string metaDataInfoAsString = GetMetaDataInfoAsString(cmsSession, nodePath);

			JSONParser jsonParser = new JSONParser();
			// The metadata text must parse to a top-level JSON object; an array or invalid JSON
			// throws, and the empty list is returned.
			JSONObject jsonObject = (JSONObject)jsonParser.parse(metaDataInfoAsString);

			if (jsonObject.containsKey(userId))
			{
				object userIdObj = jsonObject.get(userId);

				// For example, {"u1":["a","b"]} gives ["a","b"] for userId u1, while {"u1":5}
				// gives ["5"].
				if (userIdObj is JSONArray)
				{
					JSONArray jsonArray = (JSONArray)userIdObj;
					java.util.Iterator iterator = jsonArray.iterator();

					while (iterator.hasNext())
					{
						object element = iterator.next();

						// A non-string array element makes this cast throw, and the list keeps
						// only the elements added before it.
						stringArrayList.add((string)element);
					}
				}
				else
				{
					// A key present with a JSON null value leaves userIdObj null, so ToString
					// throws and the list stays empty.
					stringArrayList.add(userIdObj.ToString());
				}
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
		}
		return stringArrayList;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static void SetUserFMPreferneceInfo(string cmsSession, string nodePath, java.util.List lockTokenList)
	{
		try
		{
			CloseableHttpClient client = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string url = URIUtil.encodeQuery(targetHost.toURI() + nodePath);
			HttpPost httpPost = new HttpPost(url);
			CQConnectorUtil.WriteStringToLog("{SetUserFMPreferneceInfo} HttpPost uri "
								  + targetHost.toURI() + nodePath);

			java.util.ArrayList arrayList = new java.util.ArrayList();
			// The _charset_ field is always sent first, alongside the UTF-8 form encoding below.
			arrayList.add(new BasicNameValuePair("_charset_", "utf-8"));

			if (!lockTokenList.isEmpty())
			{
				java.util.Iterator iterator = lockTokenList.iterator();

				while (iterator.hasNext())
				{
					string lockToken = (string)iterator.next();

					// Empty tokens are skipped, so a list holding only empty strings sends no
					// fmPreference field at all, unlike an empty list; a null entry throws here,
					// and nothing is posted.
					if (lockToken.Length != 0)
					{
						arrayList.add(new BasicNameValuePair("fmPreference", lockToken));
					}
				}
			}
			else
			{
				// An empty list sends fmPreference with a null value, which URLEncodedUtils writes
				// as the bare name with no '='.
				arrayList.add(new BasicNameValuePair("fmPreference", (string)null));
			}

			// With tokens ["a","b"] the body is _charset_=utf-8&fmPreference=a&fmPreference=b.
			UrlEncodedFormEntity entity = new UrlEncodedFormEntity(arrayList, "UTF-8");
			httpPost.setEntity(entity);

			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpPost.setConfig(requestConfig);
			}

			HttpResponse httpResp = client.execute(targetHost, httpPost, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());

			try
			{
				CQConnectorUtil.WriteStringToLog("set user fm preference :: response "
										+ httpResp.getStatusLine().getReasonPhrase());
			}
			catch (Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}

			int statusCode = httpResp.getStatusLine().getStatusCode();

			// The body is drained before the status is examined, and the status is only logged, so
			// callers cannot tell success from failure.
			EntityUtils.consume(httpResp.getEntity());
			CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response status is: " + statusCode);

			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is OK");
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static void SetUserFMPreferneceInfo(string cmsSession, string nodePath, string userName, java.util.List lockTokenList)
	{
		try
		{
			CloseableHttpClient client = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string url = URIUtil.encodeQuery(targetHost.toURI() + nodePath);
			HttpPost httpPost = new HttpPost(url);
			CQConnectorUtil.WriteStringToLog("{SetUserFMPreferneceInfo} HttpPost uri "
								  + targetHost.toURI() + nodePath);

			java.util.ArrayList arrayList = new java.util.ArrayList();
			arrayList.add(new BasicNameValuePair("_charset_", "utf-8"));

			if (!lockTokenList.isEmpty())
			{
				java.util.Iterator iterator = lockTokenList.iterator();

				while (iterator.hasNext())
				{
					string lockToken = (string)iterator.next();

					if (lockToken.Length != 0)
					{
						// With userName "u1" and tokens ["a","b"] the body is
						// _charset_=utf-8&u1=a&u1=b.
						arrayList.add(new BasicNameValuePair(userName, lockToken));
					}
				}
			}
			else
			{
				// An empty list sends userName as a bare field with no value.
				arrayList.add(new BasicNameValuePair(userName, (string)null));
			}

			UrlEncodedFormEntity entity = new UrlEncodedFormEntity(arrayList, "UTF-8");
			httpPost.setEntity(entity);

			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpPost.setConfig(requestConfig);
			}

			HttpResponse httpResp = client.execute(targetHost, httpPost, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());

			try
			{
				CQConnectorUtil.WriteStringToLog("set user fm prefernce :: response "
										+ httpResp.getStatusLine().getReasonPhrase());
			}
			catch (Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}

			int statusCode = httpResp.getStatusLine().getStatusCode();

			EntityUtils.consume(httpResp.getEntity());
			CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response status is: " + statusCode);

			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP UPDATE PROPERTIES: Response is OK");
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static string LockNode(string cmsSession, string nodeName, string owner, bool ignoreLockTokens)
	{
		// When lock tokens are not ignored, the WebDAV path is used and owner is passed on;
		// otherwise the HTTP path is used and owner is not passed.
		if (!ignoreLockTokens)
		{
			return LockNodeWebdav(cmsSession, nodeName, owner);
		}
		else
		{
			return LockNodeHttp(cmsSession, nodeName);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static bool UpdateMixinProperties(string session, string path)
	{
		// Passes true as the third argument of the three-parameter overload.
		return MyHttpClient.UpdateMixinProperties(session, path, true);
	}

	//gets cq5 review comments
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static string GetReviewComments(string cmsSession, string nodePath)
	{
		// These lookups sit outside the try, so an unknown cmsSession throws to the caller here
		// instead of being logged.
		CloseableHttpClient client = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		string stringContent = "";
		try
		{
			string url = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");
			java.util.ArrayList urlParameters = new java.util.ArrayList();
			urlParameters.add(new BasicNameValuePair("source", nodePath));
			urlParameters.add(new BasicNameValuePair("operation", "COMMENTS"));
			// For nodePath "/content/a b" the query becomes
			// ?source=%2Fcontent%2Fa+b&operation=COMMENTS, because format applies form encoding to
			// each name and value.
			url = url + "?" + URLEncodedUtils.format(urlParameters, "utf-8");
			HttpGet httpget = new HttpGet(url);
			RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				httpget.setConfig(requestConfig);
			}
			HttpResponse httpResp = client.execute(targetHost, httpget, ((MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int statusCode = httpResp.getStatusLine().getStatusCode();
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP GetReviewComments response is GOOD = " + statusCode, url);
				HttpEntity httpEntity = httpResp.getEntity();
				if (httpEntity != null)
				{
					java.io.InputStream content = httpEntity.getContent();
					// The whole body is read as UTF-8 text and then drained.
					stringContent = IOUtils.toString(content, "UTF-8");
					EntityUtils.consume(httpEntity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP GetReviewComments response is BAD = " + statusCode, url);
				EntityUtils.consume(httpResp.getEntity());
			}
		}
		catch (Exception ex)
		{
			CQConnectorUtil.WriteStackToLog(ex);
		}
		// Empty string on a bad status, a missing entity or any caught exception.
		return stringContent;
	}
}
