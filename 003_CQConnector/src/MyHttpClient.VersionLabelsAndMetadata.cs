/*
 * Sends HTTP requests for a repository session: POSTs version labels on a node, PUTs a local JSON
 * file as node metadata, and GETs the package list to read an installed version. Each method looks
 * up the session's HttpRequestInfo in m_SessionHttpClientMap for its client, target host, optional
 * request config and context, appends a path to the host URI, executes the request, and treats
 * status 200 to 399 as success. Response entities are consumed so their content streams are
 * closed. Failures are logged and reported as false or null rather than thrown, except where the
 * session lookup sits outside a try block. CustomHttpResponseInterceptor keeps the session key it
 * was built with.
 */
using System;
using System.Text;
using org.apache.http;
using org.apache.http.util;
using org.apache.commons.httpclient.util;
using java.util;

public partial class MyHttpClient
{
	/// <summary>
	/// Posts versionLabels unchanged as a UTF-8 string body to the node at uri, returning true for
	/// any 2xx or 3xx status and false for other statuses or any exception.
	/// </summary>
	public static bool SetNodeVersionLabels(string cmsSession, string uri, string versionLabels)
	{
		global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient;
		global::org.apache.http.HttpHost httpHost;
		global::org.apache.http.client.methods.HttpPost httpPost;
		string encodedUri = null;
		try
		{
			// An unknown cmsSession makes get return null, so the getClient call throws; the outer
			// catch turns that into a logged false.
			closeableHttpClient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			httpHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			encodedUri = URIUtil.encodeQuery(new StringBuilder().Append(httpHost.toURI()).Append(uri).ToString(), "utf-8");
			// Any '+' left by encodeQuery becomes %2b, so a path like /n/a+b is sent as /n/a%2bb
			// and is not read as a space.
			string requestUri = encodedUri.Replace("+", "%2b");
			httpPost = new global::org.apache.http.client.methods.HttpPost(requestUri);
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{SetNodeVersionLabels} HttpPost uri ").Append(uri).ToString());
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{SetNodeVersionLabels} HttpPost sEntity ").Append(versionLabels).ToString());
			global::org.apache.http.entity.StringEntity stringEntity = new global::org.apache.http.entity.StringEntity(versionLabels, "UTF-8");
			httpPost.setEntity(stringEntity);
			global::org.apache.http.client.config.RequestConfig requestConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			// Without a session config the request runs on the client's defaults.
			if (requestConfig != null)
			{
				((global::org.apache.http.client.methods.HttpRequestBase)httpPost).setConfig(requestConfig);
			}
			// Passing the session's context lets state kept there, such as cookies, carry across
			// this session's requests.
			global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, httpPost, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			// The reason phrase is logged in its own try so a failure here cannot skip the status
			// check below.
			try
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("SetVersionNodelabels :: response ").Append(httpResponse.getStatusLine().getReasonPhrase()).ToString());
			}
			catch (global::System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("Put Content response = ").Append(statusCode).ToString(), uri);
			// For example, 201 or 302 return true, while 404 or 500 fall through to consume the
			// body and return false.
			if (statusCode >= 200 && statusCode < 400)
			{
				global::org.apache.http.HttpEntity httpEntity = httpResponse.getEntity();
				if (httpEntity != null)
				{
					global::org.apache.http.util.EntityUtils.consume(httpEntity);
				}
				CQConnectorUtil.WriteStringToLog("Put Content Success", uri);
				return true;
			}
			// EntityUtils.consume returns quietly on a null entity, so this needs no null check
			// before the failure log below.
			global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
		}
		catch (global::System.Exception ex2)
		{
			CQConnectorUtil.WriteStackToLog(ex2, uri);
		}
		// Reached both after a non-success status and after any caught exception.
		CQConnectorUtil.WriteStringToLog("!!! Put Content Failed: Response is BAD !!!", uri);
		return false;
	}

	/// <summary>
	/// Posts a form-encoded body with one field named versionLabel whose value is baseVersion, e.g.
	/// label "v1" and base "1.2" give "v1=1.2". Unlike the string-body overload, '+' is not
	/// replaced and encodeQuery uses its default charset.
	/// </summary>
	public static bool SetNodeVersionLabels(string session, string path, string baseVersion, string versionLabel)
	{
		global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient;
		global::org.apache.http.HttpHost httpHost;
		global::org.apache.http.client.methods.HttpPost httpPost;
		string requestUri = null;
		global::org.apache.http.HttpResponse httpResponse;
		try
		{
			closeableHttpClient = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getClient();
			httpHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getTargetHost();
			requestUri = URIUtil.encodeQuery(new StringBuilder().Append(httpHost.toURI()).Append(path).ToString());
			httpPost = new global::org.apache.http.client.methods.HttpPost(requestUri);
			ArrayList arrayList = new ArrayList();
			// The label is the field name and the base version is the value; swapping the
			// arguments changes what the server receives.
			global::org.apache.http.message.BasicNameValuePair basicNameValuePair = new global::org.apache.http.message.BasicNameValuePair(versionLabel, baseVersion);
			arrayList.add(basicNameValuePair);
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{SetNodeVersionLabels} HttpPost uri ").Append(requestUri).ToString());
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{SetNodeVersionLabels} HttpPost BasicNameValuePair ").Append(versionLabel).Append(" ").Append(baseVersion).ToString());
			global::org.apache.http.client.entity.UrlEncodedFormEntity urlEncodedFormEntity = new global::org.apache.http.client.entity.UrlEncodedFormEntity(arrayList, "utf-8");
			httpPost.setEntity(urlEncodedFormEntity);
			global::org.apache.http.client.config.RequestConfig requestConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getRequestConfig();
			if (requestConfig != null)
			{
				((global::org.apache.http.client.methods.HttpRequestBase)httpPost).setConfig(requestConfig);
			}
			httpResponse = closeableHttpClient.execute(httpHost, httpPost, ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("SetVersionnodelabels :: response ").Append(httpResponse.getStatusLine().getReasonPhrase()).ToString());
			}
			catch (global::System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// The status is logged under the path so failures can be matched to the node.
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("Set FMDependency Property: Response status is: ").Append(statusCode).ToString(), path);
			if (statusCode >= 200 && statusCode < 400)
			{
				// Consuming the body on success closes its content stream before returning.
				global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
				CQConnectorUtil.WriteStringToLog("Set FMDependency Property: Response is OK", path);
				return true;
			}
			global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
		}
		catch (global::System.Exception ex2)
		{
			CQConnectorUtil.WriteStackToLog(ex2, path);
		}
		CQConnectorUtil.WriteStringToLog("!!! Set FMDependency Property: Response is BAD !!!", path);
		return false;
	}

	/// <summary>
	/// Convenience overload that forwards to the four-argument version with true as the last
	/// argument.
	/// </summary>
	public static bool SetFMDependencyProperty(string session, string path, string[] dependents)
	{
		return SetFMDependencyProperty(session, path, dependents, true);
	}

	/// <summary>
	/// PUTs the contents of the local file jsonFileName to nodeName, returning true for status 200
	/// to 399. Unlike the other methods, exceptions are printed to standard output, not the
	/// connector log.
	/// </summary>
	public static bool PutMetadataInfo(string cmsSession, string nodeName, string jsonFileName)
	{
		try
		{
			global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
			global::org.apache.http.HttpHost httpHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
			string encodedUri = URIUtil.encodeQuery(new StringBuilder().Append(httpHost.toURI()).Append(nodeName).ToString());
			// Same '+' to %2b rewrite as the string-body POST, applied to the node path.
			string requestUri = encodedUri.Replace("+", "%2b");
			global::org.apache.http.client.methods.HttpPut httpPut = new global::org.apache.http.client.methods.HttpPut(requestUri);
			// The file path is not checked here; a missing or unreadable file surfaces as an
			// exception in the catch below and yields false.
			global::java.io.File file = new global::java.io.File(jsonFileName);
			global::org.apache.http.entity.FileEntity fileEntity = new global::org.apache.http.entity.FileEntity(file);
			// The log shows the URI before the '+' rewrite, so it can differ from the URI actually
			// sent.
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{PutMetadataInfo} HttpPost uri ").Append(encodedUri).ToString());
			httpPut.setEntity(fileEntity);
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("{PutMetadataInfo} HttpPost enity ").Append(file.getPath()).ToString());
			global::org.apache.http.client.config.RequestConfig requestConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				((global::org.apache.http.client.methods.HttpRequestBase)httpPut).setConfig(requestConfig);
			}
			global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, httpPut, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("putmetadatainfo :: response ").Append(httpResponse.getStatusLine().getReasonPhrase()).ToString());
			}
			catch (global::System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// A failure status is not logged by this method; only the false result signals it.
			if (statusCode >= 200 && statusCode < 400)
			{
				global::org.apache.http.HttpEntity httpEntity = httpResponse.getEntity();
				if (httpEntity != null)
				{
					global::org.apache.http.util.EntityUtils.consume(httpEntity);
				}
				else
				{
					httpPut.expectContinue();
				}
				return true;
			}
			global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
		}
		catch (global::System.Exception ex2)
		{
			// Only the exception message is printed, without the stack or the node name.
			global::java.lang.System.@out.println(ex2.Message);
		}
		return false;
	}

	/// <summary>
	/// Lists packages through the package manager service and returns the version that CQXmlParser
	/// extracts from the response, or null on a bad status, an empty entity or a caught exception.
	/// </summary>
	public static string GetCustomPackageInstalledVersion(string cmsSession)
	{
		// These lookups sit outside the try, so an unknown session throws to the caller instead of
		// returning null.
		global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		global::org.apache.http.HttpHost httpHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		try
		{
			// The fixed query cmd=ls asks the package manager for its package list.
			string requestUri = URIUtil.encodeQuery(new StringBuilder().Append(httpHost.toURI()).Append("/crx/packmgr/service.jsp?cmd=ls").ToString());
			global::org.apache.http.client.methods.HttpGet httpGet = new global::org.apache.http.client.methods.HttpGet(requestUri);
			CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("IsVersionAPIPackageInstalled ::HttpGet uri ").Append(requestUri).ToString());
			global::org.apache.http.client.config.RequestConfig requestConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (requestConfig != null)
			{
				((global::org.apache.http.client.methods.HttpRequestBase)httpGet).setConfig(requestConfig);
			}
			global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, httpGet, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			try
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("get custom package installed version :: response ").Append(httpResponse.getStatusLine().getReasonPhrase()).ToString());
			}
			catch (global::System.Exception ex)
			{
				CQConnectorUtil.WriteStackToLog(ex);
			}
			int statusCode = httpResponse.getStatusLine().getStatusCode();
			// A success status with a null entity skips both branches and ends in the null return
			// below.
			if (statusCode >= 200 && statusCode < 400)
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("HTTP GetCustomPackageInstalledVersion response is GOOD = ").Append(statusCode).ToString(), requestUri);
				global::org.apache.http.HttpEntity httpEntity = httpResponse.getEntity();
				if (httpEntity != null)
				{
					// The whole body is read as UTF-8 text before parsing; the consume call that
					// follows only closes the already-read stream.
					string responseBody = EntityUtils.toString(httpEntity, "UTF-8");
					global::org.apache.http.util.EntityUtils.consume(httpEntity);
					return CQXmlParser.GetVersionFromCQPackageList(responseBody);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog(new StringBuilder().Append("HTTP GetCustomPackageInstalledVersion response is BAD = ").Append(statusCode).ToString(), requestUri);
				// On a bad status the body is discarded unread so its stream is closed.
				EntityUtils.consume(httpResponse.getEntity());
			}
		}
		catch (global::System.Exception ex2)
		{
			CQConnectorUtil.WriteStackToLog(ex2);
		}
		// Shared null result for every path that does not return a parsed version.
		return null;
	}

	public partial class CustomHttpResponseInterceptor : HttpResponseInterceptor
	{
		/// <summary>
		/// Session key captured at construction and never reassigned.
		/// </summary>
		private readonly string cmsSession;

		public CustomHttpResponseInterceptor(string cmsSession)
		{
			this.cmsSession = cmsSession;
		}
	}
}
