/*
 * Sends review, comment and search operations for repository nodes to one server endpoint,
 * /bin/publishlistener, using the client, target host, optional request config and context stored
 * per session in m_SessionHttpClientMap. Each method reads that session entry, builds a query
 * string of name/value pairs that names the operation, sends a GET or POST, and treats any status
 * from 200 to 399 as success. Response bodies are consumed so the pooled connection can be reused,
 * and the search and review-status calls parse their JSON bodies with Gson. Exceptions other than
 * java.lang.Error are logged and turned into the method's default result: false, an empty list or
 * 0.
 */
using java.util;
using org.apache.http;
using org.apache.http.client.config;
using org.apache.http.client.methods;
using org.apache.http.client.utils;
using org.apache.http.impl.client;
using org.apache.http.message;
using org.apache.http.util;
using org.apache.commons.httpclient.util;
using com.google.gson;

public partial class MyHttpClient
{
	/// <summary>
	/// Asks the server to start a review of nodePath with a GET whose operation is REVIEW,
	/// returning true only when the status is in the success range and no exception was thrown.
	/// </summary>
	public static bool StartReviewComments(string cmsSession, string nodePath)
	{
		// The session lookup runs before the try block, so a failure here reaches the caller
		// instead of being logged.
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		bool result = false;

		try
		{
			// Only the base URL goes through encodeQuery; the parameters are form-encoded
			// afterwards by URLEncodedUtils.format, so they are encoded once. For example, a
			// source of "/content/a b" is sent as source=%2Fcontent%2Fa+b.
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			opParameters.add(new BasicNameValuePair("source", nodePath));
			opParameters.add(new BasicNameValuePair("operation", "REVIEW"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpGet request = new HttpGet(uri);
			// Without a session RequestConfig, the request keeps the client's default settings.
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int status = response.getStatusLine().getStatusCode();
			// Redirect statuses (300 to 399) count as success along with the 2xx codes.
			if (status >= 200 && status < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP StartReviewComments response is GOOD = " + status, uri);
				result = true;
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					// Consuming the entity releases the connection back to the client; the body
					// itself is not used.
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP StartReviewComments response is BAD = " + status, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			// The result keeps its initial false, so callers cannot tell a network error from a
			// rejected status.
			CQConnectorUtil.WriteStackToLog(e);
		}

		return result;
	}

	/// <summary>
	/// Posts a new comment on nodePath. The request has no body; the comment text travels in the
	/// query string like the other parameters.
	/// </summary>
	public static bool AddReviewComment(string cmsSession, string nodePath, string comment)
	{
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		bool result = false;

		try
		{
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			opParameters.add(new BasicNameValuePair("source", nodePath));
			opParameters.add(new BasicNameValuePair("comment", comment));
			// The POST calls name the operation with the key ":operation", while the GET calls in
			// this class use "operation".
			opParameters.add(new BasicNameValuePair(":operation", "ADDCOMMENT"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpPost request = new HttpPost(uri);
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int status = response.getStatusLine().getStatusCode();
			if (status >= 200 && status < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP AddReviewComment response is GOOD = " + status, uri);
				result = true;
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP AddReviewComment response is BAD = " + status, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			CQConnectorUtil.WriteStackToLog(e);
		}

		return result;
	}

	/// <summary>
	/// Posts a reply to the comment identified by commentId on nodePath, with the same success rule
	/// and error handling as AddReviewComment.
	/// </summary>
	public static bool AddReviewReply(string cmsSession, string nodePath, string commentId, string reply)
	{
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		bool result = false;

		try
		{
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			opParameters.add(new BasicNameValuePair("source", nodePath));
			opParameters.add(new BasicNameValuePair("commentId", commentId));
			opParameters.add(new BasicNameValuePair("reply", reply));
			opParameters.add(new BasicNameValuePair(":operation", "ADDREPLY"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpPost request = new HttpPost(uri);
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int status = response.getStatusLine().getStatusCode();
			if (status >= 200 && status < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP AddReviewReply response is GOOD = " + status, uri);
				result = true;
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP AddReviewReply response is BAD = " + status, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			CQConnectorUtil.WriteStackToLog(e);
		}

		return result;
	}

	/// <summary>
	/// Runs a search under path and returns the parsed result list, or an empty list on a bad
	/// status, a missing body, a null parse or an exception.
	/// </summary>
	public static List GetSearchResults(string cmsSession, string path, string query)
	{
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		List searchResults = new ArrayList();

		try
		{
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			opParameters.add(new BasicNameValuePair("path", path));
			// A query of the form "nameFM_SEPvalue" becomes an attribute search. For example,
			// "titleFM_SEPIntro" sends attrname=title and attrvalue=Intro, and any text is
			// otherwise sent as a full-text search.
			if (query.Contains("FM_SEP"))
			{
				// Pattern.split drops trailing empty strings, so "titleFM_SEP" yields one element
				// and reading attrs[1] throws; the catch then returns the empty list. Parts after
				// a second separator are ignored.
				string[] attrs = java.util.regex.Pattern.compile("FM_SEP").split(query);
				opParameters.add(new BasicNameValuePair("attrname", attrs[0]));
				opParameters.add(new BasicNameValuePair("attrvalue", attrs[1]));
			}
			else
			{
				opParameters.add(new BasicNameValuePair("text", query));
			}
			opParameters.add(new BasicNameValuePair("operation", "SEARCH_EX"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpGet request = new HttpGet(uri);
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int status = response.getStatusLine().getStatusCode();
			if (status >= 200 && status < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP GetSearchResults response is GOOD = " + status, uri);
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					Gson gson = new Gson();
					string searchResultsJson = EntityUtils.toString(entity, "UTF-8");
					// The SearchResultsTypeToken carries the generic element type that Gson needs to
					// build the list.
					java.lang.reflect.Type searchResultsType = new SearchResultsTypeToken().getType();
					// Gson returns null for an empty body, which is replaced by an empty list so
					// callers never get null from this method.
					searchResults = (List)gson.fromJson(searchResultsJson, searchResultsType);
					if (searchResults == null)
					{
						searchResults = new ArrayList();
					}
					// toString has already read the stream, and this call releases whatever
					// remains of the entity.
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP GetSearchResults response is BAD = " + status, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			CQConnectorUtil.WriteStackToLog(e);
		}

		return searchResults;
	}

	/// <summary>
	/// Returns the review status of one node as the first number in the server's JSON array, or 0
	/// when the status is bad, there is no body, or anything in the call or parse throws.
	/// </summary>
	public static int IsUnderReview(string cmsSession, string nodePath)
	{
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		int result = 0;
		List underReview = new ArrayList();

		try
		{
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			// The server takes a JSON array of topic paths, built here by hand from the one path.
			// For example, "/content/x" becomes ["/content/x"] before URL encoding.
			opParameters.add(new BasicNameValuePair("topics", "[\"" + nodePath + "\"]"));
			opParameters.add(new BasicNameValuePair("operation", "REVIEWSTATUS"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpGet request = new HttpGet(uri);
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			int status = response.getStatusLine().getStatusCode();
			if (status >= 200 && status < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP IsUnderReview response is GOOD = " + status, uri);
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					Gson gson = new Gson();
					string underReviewJson = EntityUtils.toString(entity, "UTF-8");
					java.lang.reflect.Type underReviewType = new ReviewStatusTypeToken().getType();
					underReview = (List)gson.fromJson(underReviewJson, underReviewType);
					// An empty array, a null parse or an element that is not a java.lang.Long
					// throws here before result is assigned, so result stays 0.
					result = ((java.lang.Long)underReview.get(0)).intValue();
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP IsUnderReview response is BAD = " + status, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			CQConnectorUtil.WriteStackToLog(e);
		}

		return result;
	}

	/// <summary>
	/// Posts a new status for the comment commentId on nodePath and returns whether the server
	/// accepted it.
	/// </summary>
	public static bool CommentStatusChange(string cmsSession, string nodePath, string commentId, string status)
	{
		CloseableHttpClient client = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		bool result = false;

		try
		{
			string uri = URIUtil.encodeQuery(targetHost.toURI() + "/bin/publishlistener");

			// Build query parameters
			ArrayList opParameters = new ArrayList();
			opParameters.add(new BasicNameValuePair("source", nodePath));
			opParameters.add(new BasicNameValuePair("commentId", commentId));
			// The parameter named status is the comment's new state and is passed through
			// unchanged.
			opParameters.add(new BasicNameValuePair("status", status));
			opParameters.add(new BasicNameValuePair(":operation", "COMMENTSTATUSCHANGE"));
			uri += "?" + URLEncodedUtils.format(opParameters, "utf-8");

			HttpPost request = new HttpPost(uri);
			RequestConfig reqConfig = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
			if (reqConfig != null)
			{
				request.setConfig(reqConfig);
			}

			HttpResponse response = client.execute(targetHost, request, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
			// status2 holds the HTTP status code, because the name status is already taken by the
			// parameter.
			int status2 = response.getStatusLine().getStatusCode();
			if (status2 >= 200 && status2 < 400)
			{
				CQConnectorUtil.WriteStringToLog("HTTP CommentStatusChange response is GOOD = " + status2, uri);
				result = true;
				HttpEntity entity = response.getEntity();
				if (entity != null)
				{
					EntityUtils.consume(entity);
				}
			}
			else
			{
				CQConnectorUtil.WriteStringToLog("HTTP CommentStatusChange response is BAD = " + status2, uri);
				EntityUtils.consume(response.getEntity());
			}
		}
		catch (System.Exception e) when (!(e is java.lang.Error))
		{
			CQConnectorUtil.WriteStackToLog(e);
		}

		return result;
	}

	/// <summary>
	/// Reads only the session's target host and makes no request. A missing session fails here just
	/// as it does in the other methods.
	/// </summary>
	public static string GetServerURL(string cmsSession)
	{
		HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
		// shows http://host:port
		return targetHost.toURI();
	}
}
