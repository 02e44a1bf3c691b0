/*
 * Sends HTTP requests for a client session and reports whether the server accepted them. Each
 * method looks up the session's HttpRequestInfo in the shared m_SessionHttpClientMap, takes its
 * client, target host, optional request config and context, and builds the request URI by
 * appending a path to the host URI and query-encoding the result. One method fetches a resource
 * body as a UTF-8 string, one POSTs dependency values as form fields, and one POSTs two mixin
 * types. A status from 200 to 399 counts as success; anything else, or any exception, is logged
 * and yields null or false. A NoSuchElementException is retried by calling the same method again
 * with retry set to false, so each call makes at most two attempts.
 */
using java.lang;
using java.util;
using org.apache.commons.httpclient.util;
using org.apache.http;
using org.apache.http.client.config;
using org.apache.http.client.entity;
using org.apache.http.client.methods;
using org.apache.http.impl.client;
using org.apache.http.message;
using org.apache.http.util;

public partial class MyHttpClient : Object
{
    /// <summary>
    /// Returns the response body, or null when the status is outside 200 to 399, when a successful
    /// response has no entity, or when an exception is caught.
    /// </summary>
    public static string GetMetaDataInfoAsString(string cmsSession, string nodeuri, bool retry)
    {
        try
        {
            CQConnectorUtil.WriteStringToLog("{GetMetaDataInfoAsString}");
            // The session's map entry is looked up again for the client, host, config and context
            // rather than once and stored in a local.
            CloseableHttpClient closeableHttpClient = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
            string requestUri = URIUtil.encodeQuery(new StringBuilder().append(targetHost.toURI()).append(nodeuri).toString());
            // Plus signs left by the encoding are escaped afterwards, so the server receives a
            // literal plus instead of a bare one. The logged URI is the value before this
            // replacement.
            HttpGet httpGet = new HttpGet(requestUri.Replace("+", "%2b"));
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("GetMetaDataInfoAsString HttpGet uri ").append(requestUri).toString());
            RequestConfig requestConfig = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            // Without a session config, the request keeps whatever defaults the client was built
            // with.
            if (requestConfig != null)
                httpGet.setConfig(requestConfig);
            HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpGet, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(cmsSession)).getContext());
            // Reading the reason phrase is wrapped on its own, so a failure while logging it does
            // not abort handling of a response already received.
            try
            {
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("GetMetaDataInfoAsString :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception exc)
            {
                CQConnectorUtil.WriteStackToLog(exc, nodeuri);
            }
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("response=").append((object)httpResponse).toString());
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("Response status is[info as string]: ").append(statusCode).toString(), nodeuri);
            // For example, 200 and 302 take this branch, while 404 and 500 fall through to the
            // consume call below.
            if (statusCode >= 200 & statusCode < 400)
            {
                HttpEntity entity = httpResponse.getEntity();
                if (entity != null)
                {
                    // The body is read into a string before the entity is consumed, so the
                    // connection is released only after the content has been taken.
                    string responseBody = EntityUtils.toString(entity, "UTF-8");
                    EntityUtils.consume(entity);
                    CQConnectorUtil.WriteStringToLog("Response is Ok", nodeuri);
                    return responseBody;
                }
            }
            // Reached for a failing status or an empty success. Consuming the entity releases the
            // connection before null is returned.
            EntityUtils.consume(httpResponse.getEntity());
        }
        catch (NoSuchElementException exc)
        {
            CQConnectorUtil.WriteStackToLog(exc, nodeuri);
            // Only NoSuchElementException leads to a second attempt, and that attempt passes false
            // so it cannot recurse again.
            if (retry)
            {
                CQConnectorUtil.WriteStringToLog("Retry getting metadata [info as string]: ", nodeuri);
                return MyHttpClient.GetMetaDataInfoAsString(cmsSession, nodeuri, false);
            }
        }
        catch (System.Exception exc)
        {
            // Every other exception, including a missing session entry, is logged and not retried.
            CQConnectorUtil.WriteStackToLog(exc, nodeuri);
        }
        CQConnectorUtil.WriteStringToLog("!!! GetMetaDataInfoAsString :: Response is BAD !!!", nodeuri);
        return null;
    }

    /// <summary>
    /// Returns true when the POST gets a status from 200 to 399, otherwise false. The response body
    /// is discarded in every case.
    /// </summary>
    public static bool SetFMDependencyProperty(string session, string path, string[] dependents, bool retry)
    {
        try
        {
            CloseableHttpClient closeableHttpClient = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getTargetHost();
            string requestUri = URIUtil.encodeQuery(new StringBuilder().append(targetHost.toURI()).append(path).toString());
            HttpPost httpPost = new HttpPost(requestUri);
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("{SetFMDependencyProperty} HttpPost uri ").append(requestUri).toString());
            ArrayList arrayList = new ArrayList();
            // The _charset_ field is sent first and declares UTF-8, matching the encoding used for
            // the form entity.
            arrayList.add(new BasicNameValuePair("_charset_", "utf-8"));
            // One pair is sent per dependent under the same field name. For example, {"a","b"}
            // gives two pairs with values a and b, while null or an empty array sends a single
            // pair with a null value, which the form encoder writes as the name alone.
            if (dependents != null && dependents.Length > 0)
            {
                int index = 0;
                while (index < dependents.Length)
                {
                    arrayList.add(new BasicNameValuePair(CQConnectorInterface.FM_DEPENDENTS, dependents[index]));
                    ++index;
                }
            }
            else
                arrayList.add(new BasicNameValuePair(CQConnectorInterface.FM_DEPENDENTS, null));
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("{SetFMDependencyProperty} BasicNameValuePair ").append(Arrays.toString(dependents)).toString());
            // Form values are percent-encoded as UTF-8 here, so non-ASCII dependents are sent as
            // their UTF-8 bytes.
            UrlEncodedFormEntity urlEncodedFormEntity = new UrlEncodedFormEntity(arrayList, "UTF-8");
            httpPost.setEntity(urlEncodedFormEntity);
            RequestConfig requestConfig = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getRequestConfig();
            if (requestConfig != null)
                httpPost.setConfig(requestConfig);
            HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpPost, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getContext());
            try
            {
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("set fmdependencyproperty :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception exc)
            {
                CQConnectorUtil.WriteStackToLog(exc);
            }
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("Set FMDependency Property: Response status is: ").append(statusCode).toString(), path);
            if (statusCode >= 200 && statusCode < 400)
            {
                EntityUtils.consume(httpResponse.getEntity());
                CQConnectorUtil.WriteStringToLog("Set FMDependency Property: Response is OK", path);
                return true;
            }
            EntityUtils.consume(httpResponse.getEntity());
        }
        catch (NoSuchElementException exc)
        {
            CQConnectorUtil.WriteStackToLog(exc, path);
            if (retry)
            {
                CQConnectorUtil.WriteStringToLog("Retry Set FMDependency Property: ", path);
                // The same dependents array is passed again, so the retried request carries an
                // identical form.
                return MyHttpClient.SetFMDependencyProperty(session, path, dependents, false);
            }
        }
        catch (System.Exception exc)
        {
            CQConnectorUtil.WriteStackToLog(exc, path);
        }
        CQConnectorUtil.WriteStringToLog("!!! Set FMDependency Property: Response is BAD !!!", path);
        return false;
    }

    /// <summary>
    /// Posts the same field name twice, so both values, mix:lockable and mix:versionable, are
    /// submitted for ./jcr:mixinTypes in one request. Returns true for status 200 to 399.
    /// </summary>
    public static bool UpdateMixinProperties(string session, string path, bool retry)
    {
        try
        {
            CloseableHttpClient closeableHttpClient = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getTargetHost();
            string requestUri = URIUtil.encodeQuery(new StringBuilder().append(targetHost.toURI()).append(path).toString());
            HttpPost httpPost = new HttpPost(requestUri);
            ArrayList arrayList = new ArrayList();
            arrayList.add(new BasicNameValuePair("./jcr:mixinTypes", "mix:lockable"));
            arrayList.add(new BasicNameValuePair("./jcr:mixinTypes", "mix:versionable"));
            // No charset is given to this entity and no _charset_ field is sent, unlike in
            // SetFMDependencyProperty. All of the values here are plain ASCII.
            UrlEncodedFormEntity urlEncodedFormEntity = new UrlEncodedFormEntity(arrayList);
            httpPost.setEntity(urlEncodedFormEntity);
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("{UpdateMixinProperties} HttpPost uri ").append(requestUri).toString());
            CQConnectorUtil.WriteStringToLog("{UpdateMixinProperties} HttpPost BasicNameValuePair ./jcr:mixinTypes mix:lockable./jcr:mixinTypes mix:versionable");
            RequestConfig requestConfig = ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getRequestConfig();
            if (requestConfig != null)
                httpPost.setConfig(requestConfig);
            HttpResponse httpResponse = closeableHttpClient.execute(targetHost, httpPost, ((HttpRequestInfo)MyHttpClient.m_SessionHttpClientMap.get(session)).getContext());
            try
            {
                CQConnectorUtil.WriteStringToLog(new StringBuilder().append("updatemixinproperties :: response ").append(httpResponse.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception exc)
            {
                CQConnectorUtil.WriteStackToLog(exc);
            }
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            CQConnectorUtil.WriteStringToLog(new StringBuilder().append("Update Mixin Properties: Response status is: ").append(statusCode).toString(), path);
            if (statusCode >= 200 && statusCode < 400)
            {
                EntityUtils.consume(httpResponse.getEntity());
                CQConnectorUtil.WriteStringToLog("Update Mixin Properties: Response is OK", path);
                return true;
            }
            // A failing status still has its entity consumed, so the connection is released before
            // false is returned.
            EntityUtils.consume(httpResponse.getEntity());
        }
        catch (NoSuchElementException exc)
        {
            CQConnectorUtil.WriteStackToLog(exc, path);
            if (retry)
            {
                CQConnectorUtil.WriteStringToLog("Retry Update Mixin Properties: ", path);
                // The repeat call passes false, so at most two requests are made for one call.
                return MyHttpClient.UpdateMixinProperties(session, path, false);
            }
        }
        catch (System.Exception exc)
        {
            CQConnectorUtil.WriteStackToLog(exc, path);
        }
        CQConnectorUtil.WriteStringToLog("!!! Update Mixin Properties: Response is BAD !!!", path);
        return false;
    }
}
