/*
 * Sends HTTP requests to a content server for a named session, fetching that session's client,
 * target host, request config and context from m_SessionHttpClientMap for each request. The two
 * probe methods and Delete treat any status from 200 to 399 as success and return false otherwise.
 * GetToken posts the session's stored credentials and pulls a login token out of the Set-Cookie
 * headers. Except in WriteToFile, failures inside the try blocks are logged and turned into false
 * or null rather than thrown. A session has to be registered in the map before any of these calls.
 */
using System;


#pragma warning disable 1591

public partial class MyHttpClient : global::java.lang.Object
{
    /// <summary>
    /// Synchronized on a static method locks on the type. Calls to this method therefore run one at
    /// a time, and also exclude any other synchronized static member of the class.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static bool IsCustomPackageInstalled(string cmsSession)
    {
        // These lookups sit outside the try block. A session missing from the map fails here, and
        // the exception reaches the caller instead of being logged.
        global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getClient();
        global::org.apache.http.HttpHost httpHost = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getTargetHost();
        string uri = "";
        bool installed = false;
        try
        {
            string requestUri = global::org.apache.commons.httpclient.util.URIUtil.encodeQuery(httpHost.toURI() + "/bin/publishlistener");
            // When addToCache returns a pair, its key is returned at once. No request is sent, and
            // updateWithResponse is not called on that path.
            global::CustomPair customPair = global::CQConnectorInterface.addToCache(cmsSession, requestUri);
            if (customPair != null)
            {
                return customPair.key;
            }
            // uri stays empty until this point. If encodeQuery throws, the update at the end
            // records the result under an empty uri.
            uri = requestUri;
            global::org.apache.http.client.methods.HttpGet httpGet = new global::org.apache.http.client.methods.HttpGet(requestUri);
            global::CQConnectorUtil.WriteStringToLog("IsCustomPackageInstalled :: uri " + requestUri);
            global::org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getRequestConfig();
            if (requestConfig != null)
                httpGet.setConfig(requestConfig);
            global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, (global::org.apache.http.HttpRequest) httpGet, ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getContext());
            // Reading the reason phrase has its own try block, so a failure while logging it does
            // not skip the status check below.
            try
            {
                global::CQConnectorUtil.WriteStringToLog("is custom package installed :: response " + httpResponse.getStatusLine().getReasonPhrase());
            }
            catch (Exception ex)
            {
                global::CQConnectorUtil.WriteStackToLog(ex);
            }
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            // Redirects count as installed. For example, 302 gives true, while 404 or 500 gives
            // false.
            if (statusCode >= 200 && statusCode < 400)
            {
                global::CQConnectorUtil.WriteStringToLog("HTTP IsCustomPackageInstalled response is GOOD = " + (object) statusCode, requestUri);
                installed = true;
                global::org.apache.http.HttpEntity entity = httpResponse.getEntity();
                // Consuming the entity reads its remaining content and closes its stream. This
                // lets the client reuse the connection for later requests on the same session.
                if (entity != null)
                    global::org.apache.http.util.EntityUtils.consume(entity);
            }
            else
            {
                global::CQConnectorUtil.WriteStringToLog("HTTP IsCustomPackageInstalled response is BAD = " + (object) statusCode, requestUri);
                global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
            }
        }
        catch (Exception ex)
        {
            global::CQConnectorUtil.WriteStackToLog(ex);
        }
        // This also runs after a caught exception, storing false for this session and uri.
        global::CQConnectorInterface.updateWithResponse(cmsSession, uri, installed, (java.util.List) null);
        return installed;
    }

    /// <summary>
    /// Unlike IsCustomPackageInstalled, this method is not synchronized and does not check the
    /// cache. Each call sends a request.
    /// </summary>
    public static bool IsVersionAPIPackageInstalled(string cmsSession, string path)
    {
        global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getClient();
        global::org.apache.http.HttpHost httpHost = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getTargetHost();
        bool installed = false;
        try
        {
            string requestUri = global::org.apache.commons.httpclient.util.URIUtil.encodeQuery(httpHost.toURI() + "/bin/fmdita/versioncontrol");
            global::CQConnectorUtil.WriteStringToLog("IsVersionAPIPackageInstalled :: uri " + requestUri);
            global::java.util.ArrayList queryParams = new global::java.util.ArrayList();
            queryParams.add(new global::org.apache.http.message.BasicNameValuePair("operation", "lockstatus"));
            queryParams.add(new global::org.apache.http.message.BasicNameValuePair("filePath", path));
            global::CQConnectorUtil.WriteStringToLog("IsVersionAPIPackageInstalled :: basic name value  operation lockstatus filePath " + path);
            // URLEncodedUtils.format form-encodes the pairs. A path of "/content/a b" gives
            // "operation=lockstatus&filePath=%2Fcontent%2Fa+b".
            requestUri = requestUri + "?" + global::org.apache.http.client.utils.URLEncodedUtils.format(queryParams, "utf-8");
            global::org.apache.http.client.methods.HttpGet httpGet = new global::org.apache.http.client.methods.HttpGet(requestUri);
            global::org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getRequestConfig();
            if (requestConfig != null)
                httpGet.setConfig(requestConfig);
            global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, (global::org.apache.http.HttpRequest) httpGet, ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getContext());
            try
            {
                global::CQConnectorUtil.WriteStringToLog("is version api package installed :: response " + httpResponse.getStatusLine().getReasonPhrase());
            }
            catch (Exception ex)
            {
                global::CQConnectorUtil.WriteStackToLog(ex);
            }
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            // Only the status is checked. The body that the lockstatus request returns is
            // discarded unread.
            if (statusCode >= 200 && statusCode < 400)
            {
                global::CQConnectorUtil.WriteStringToLog("HTTP IsVersionAPIPackageInstalled response is GOOD = " + (object) statusCode, requestUri);
                installed = true;
                global::org.apache.http.HttpEntity entity = httpResponse.getEntity();
                if (entity != null)
                    global::org.apache.http.util.EntityUtils.consume(entity);
            }
            else
            {
                global::CQConnectorUtil.WriteStringToLog("HTTP IsVersionAPIPackageInstalled response is BAD = " + (object) statusCode, requestUri);
                global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
            }
        }
        catch (Exception ex)
        {
            global::CQConnectorUtil.WriteStackToLog(ex);
        }
        return installed;
    }

    /// <summary>
    /// Stores the proxy settings in static fields shared by every session. The values are only
    /// logged here and are not applied to any client.
    /// </summary>
    public static void SetProxyInfo(string proxyType, string server, string port)
    {
        global::CQConnectorUtil.WriteStringToLog("SetProxyInfo");
        global::MyHttpClient.m_proxyType = proxyType;
        global::CQConnectorUtil.WriteStringToLog("proxyType" + proxyType);
        global::MyHttpClient.m_proxyServer = server;
        global::CQConnectorUtil.WriteStringToLog("server" + server);
        // A non-numeric port makes parseInt throw after the type and server have already been
        // stored, so the fields end up half updated.
        global::MyHttpClient.m_proxyPort = global::java.lang.Integer.parseInt(port);
        global::CQConnectorUtil.WriteStringToLog("m_proxyPort" + (object) global::MyHttpClient.m_proxyPort);
    }

    /// <summary>
    /// Returns true only for a status from 200 to 399. Any other status, and any exception,
    /// including a missing session, logs the BAD line and returns false.
    /// </summary>
    public static bool Delete(string cmsSession, string nodeuri)
    {
        try
        {
            global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getClient();
            global::org.apache.http.HttpHost httpHost = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getTargetHost();
            string requestUri = global::org.apache.commons.httpclient.util.URIUtil.encodeQuery(httpHost.toURI() + nodeuri);
            // The pattern "\\+" matches a literal plus, so each '+' is sent percent-encoded:
            // "/a+b.xml" becomes "/a%2bb.xml". The log line below shows the URI before this
            // replacement.
            global::org.apache.http.client.methods.HttpDelete httpDelete = new global::org.apache.http.client.methods.HttpDelete(global::java.lang.String.instancehelper_replaceAll(requestUri, "\\+", "%2b"));
            global::CQConnectorUtil.WriteStringToLog("{Delete} HttpDelete uri " + requestUri);
            global::org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getRequestConfig();
            if (requestConfig != null)
                httpDelete.setConfig(requestConfig);
            global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, (global::org.apache.http.HttpRequest) httpDelete, ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getContext());
            try
            {
                global::CQConnectorUtil.WriteStringToLog("Delete :: response " + httpResponse.getStatusLine().getReasonPhrase());
            }
            catch (Exception ex)
            {
                global::CQConnectorUtil.WriteStackToLog(ex, nodeuri);
            }
            int statusCode = httpResponse.getStatusLine().getStatusCode();
            global::CQConnectorUtil.WriteStringToLog("HTTP DELETE Response status is: " + (object) statusCode, nodeuri);
            // The non-short-circuit & gives the same result as && here, because both sides are
            // plain comparisons.
            if (statusCode >= 200 & statusCode < 400)
            {
                global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
                global::CQConnectorUtil.WriteStringToLog("HTTP DELETE Response is Ok", nodeuri);
                return true;
            }
            global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
        }
        catch (Exception ex)
        {
            global::CQConnectorUtil.WriteStackToLog(ex, nodeuri);
        }
        global::CQConnectorUtil.WriteStringToLog("HTTP DELETE: Response is BAD", nodeuri);
        return false;
    }

    /// <summary>
    /// Posts a form with j_validate=true and the session's username and password to
    /// /crx/de/j_security_check. It returns the value of the login-token cookie from the response.
    /// </summary>
    private static string GetToken(string cmsSession)
    {
        // Stays null when no matching cookie is found, or when any step throws.
        string loginToken = (string) null;
        try
        {
            global::org.apache.http.auth.UsernamePasswordCredentials userCredentials = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getUserCredentials();
            string userName = userCredentials.getUserName();
            string password = userCredentials.getPassword();
            global::org.apache.http.impl.client.CloseableHttpClient closeableHttpClient = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getClient();
            global::org.apache.http.HttpHost httpHost = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getTargetHost();
            string uriStr = global::org.apache.commons.httpclient.util.URIUtil.encodeQuery(httpHost.toURI() + "/crx/de/j_security_check");
            global::org.apache.http.client.methods.HttpPost httpPost = new global::org.apache.http.client.methods.HttpPost(uriStr);
            global::CQConnectorUtil.WriteStringToLog("GetToken :: HttpPost uri " + uriStr);
            global::org.apache.http.client.config.RequestConfig requestConfig = ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getRequestConfig();
            if (requestConfig != null)
                httpPost.setConfig(requestConfig);
            global::java.util.ArrayList arrayList = new global::java.util.ArrayList();
            arrayList.add((object) new global::org.apache.http.message.BasicNameValuePair("j_validate", "true"));
            arrayList.add((object) new global::org.apache.http.message.BasicNameValuePair("j_username", userName));
            arrayList.add((object) new global::org.apache.http.message.BasicNameValuePair("j_password", password));
            httpPost.setEntity((global::org.apache.http.HttpEntity) new global::org.apache.http.client.entity.UrlEncodedFormEntity((global::java.util.List) arrayList, "UTF-8"));
            global::org.apache.http.HttpResponse httpResponse = closeableHttpClient.execute(httpHost, (global::org.apache.http.HttpRequest) httpPost, ((MyHttpClient.HttpRequestInfo) global::MyHttpClient.m_SessionHttpClientMap.get((object) cmsSession)).getContext());
            global::CQConnectorUtil.WriteStringToLog("GetToken :: response " + httpResponse.getStatusLine().getReasonPhrase());
            global::org.apache.http.Header[] headers = httpResponse.getHeaders("Set-Cookie");
            // The headers are captured before the entity is consumed, so releasing the connection
            // here does not affect the loop.
            global::org.apache.http.util.EntityUtils.consume(httpResponse.getEntity());
            int length = headers.Length;
            for (int index = 0; index < length; ++index)
            {
                global::org.apache.http.Header header = headers[index];
                string cookie = header.getValue();
                // The header value must start with exactly "login-token=". Other cookies in the
                // same response are ignored.
                if (global::java.lang.String.instancehelper_startsWith(cookie, "login-token="))
                {
                    int separatorIndex = global::java.lang.String.instancehelper_indexOf(cookie, ';');
                    if (separatorIndex > 0)
                        loginToken = global::java.lang.String.instancehelper_substring(cookie, global::java.lang.String.instancehelper_length("login-token") + 1, separatorIndex);
                }
            }
        }
        catch (Exception ex)
        {
            global::CQConnectorUtil.WriteStackToLog(ex);
        }
        return loginToken;
    }

    /// <summary>
    /// Replaces any existing file at fileName with the full contents of instream. Both streams are
    /// closed, also when copying fails; the error is printed and rethrown to the caller.
    /// </summary>
    public static void WriteToFile(global::java.io.InputStream instream, string fileName)
    {
        global::java.io.FileOutputStream fileOutputStream = null;
        try
        {
            global::java.io.File file = new global::java.io.File(fileName);
            // Parent directories are created only when the file is missing. An existing file is
            // deleted, and the FileOutputStream below creates it again, empty.
            if (!file.exists())
            {
                file.getAbsoluteFile().getParentFile().mkdirs();
                file.createNewFile();
            }
            else
                file.delete();
            fileOutputStream = new global::java.io.FileOutputStream(file);
            // copyLarge reads until the input stream ends and uses a long count, so inputs above 2
            // GB are copied whole.
            global::org.apache.commons.io.IOUtils.copyLarge(instream, (global::java.io.OutputStream) fileOutputStream);
            fileOutputStream.flush();
        }
        catch (Exception exception)
        {
            global::java.lang.System.@out.println(global::java.lang.Throwable.instancehelper_getMessage(exception));
            throw;
        }
        finally
        {
            // instream is closed even when the output stream was never opened, for example when
            // the file could not be created.
            instream.close();
            if (fileOutputStream != null)
                fileOutputStream.close();
        }
    }
}
