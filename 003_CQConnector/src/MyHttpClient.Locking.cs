/*
 * Locks and unlocks repository nodes for a session in two ways: WebDAV LOCK and UNLOCK requests
 * against the CRX server path, or form POSTs to /bin/fmdita/versioncontrol. Each request method
 * looks up the session's HttpRequestInfo in the shared concurrent m_SessionHttpClientMap, which
 * the static constructor creates, so a session must be registered there before any call. The
 * client, target host, optional request config and context all come from that entry. Every method
 * treats status 200 to 399 as success and drains the response body. Exceptions that map to
 * java.lang.Exception are logged and end in a failure return rather than propagating.
 */
using java.util;
using org.apache.commons.httpclient.util;
using org.apache.http;
using org.apache.http.client;
using org.apache.http.client.config;
using org.apache.http.client.entity;
using org.apache.http.client.methods;
using org.apache.http.entity;
using org.apache.http.impl.client;
using org.apache.http.message;
using org.apache.http.util;

public partial class MyHttpClient : java.lang.Object
{
    /// <summary>
    /// Reads the whole stream line by line and rejoins the lines with "\n". For example "a\r\nb"
    /// becomes "a\nb\n" and an empty stream gives "". It returns null after printing the message if
    /// reading fails.
    /// </summary>
    private static string ConvertStreamToString(java.io.InputStream inputStream)
    {
        try {
            java.io.BufferedReader reader = new java.io.BufferedReader(new java.io.InputStreamReader(inputStream));
            java.lang.StringBuilder sb = new java.lang.StringBuilder();
            string line;
            try
            {
                while ((line = reader.readLine()) != null)
                {
                    sb.append(line + "\n");
                }
            }
            finally
            {
                // The stream is closed also when readLine throws.
                inputStream.close();
            }
            return sb.toString();
        }
        catch (System.Exception ex) {
            // A caught exception that maps to a java.lang.Exception is handled here. If the
            // mapping gives null, the original exception is rethrown unchanged. The same pattern
            // is used in every catch below.
            java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
            if (ex2 == null)
            {
                throw;
            }
            java.lang.System.@out.println(java.lang.Throwable.instancehelper_getMessage(ex2));
        }
        return null;
    }

    /// <summary>
    /// Builds the WebDAV root for the session's workspace. With workspace "crx.default" it returns
    /// "/crx/server/crx.default/jcr:root". The session must be in the map, or the lookup has no
    /// entry to read the workspace from.
    /// </summary>
    private static string getServerRootPath(string cms_session)
    {
        return new java.lang.StringBuilder("/crx/server/").append(((HttpRequestInfo)m_SessionHttpClientMap.get(cms_session)).getWorkspace()).append("/jcr:root").toString();
    }

    /// <summary>
    /// Sends a WebDAV exclusive write LOCK for nodeName and returns the server's lock token without
    /// angle brackets. It returns null on a status outside 200 to 399 or on a handled exception.
    /// </summary>
    public static string LockNodeWebdav(string cmsSession, string nodeName, string owner)
    {
        CQConnectorUtil.WriteStringToLog("HTTP LOCK TOKEN: ", nodeName);
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
            string location = URIUtil.encodeQuery(new java.lang.StringBuilder(targetHost.toURI()).append(getServerRootPath(cmsSession)).append(nodeName).toString());
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeWebdav} HttpPost uri ").append(location).toString());
            LockMethod httpLock = new LockMethod(java.net.URI.create(location));
            // This asks for an exclusive write lock. The owner is escaped as XML text.
            string data = new java.lang.StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?><D:lockinfo xmlns:D='DAV:'><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:write/></D:locktype><D:owner>").append(System.Security.SecurityElement.Escape(owner)).append("</D:owner>").append("</D:lockinfo>").toString();
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeWebdav} HttpPost bosy ").append(data).toString());
            // The body bytes are encoded as UTF-8 to match the XML declaration. setContentType
            // then replaces the entity's content type with application/xml.
            StringEntity entity = new StringEntity(data, "UTF-8");
            entity.setContentType("application/xml");
            httpLock.setEntity(entity);
            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            // Without a session config the request runs with the client's default settings.
            if (config != null)
            {
                httpLock.setConfig(config);
            }
            // Passing the session's stored context lets state kept in it, such as cookies or auth
            // data, carry across this session's requests.
            HttpResponse response = ((HttpClient)httpclient).execute(targetHost, httpLock, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            // The reason phrase is logged in its own try so a logging failure cannot skip the
            // status check that follows.
            try
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("locknodewebdav :: response ").append(response.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception ex) {
                java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
                if (ex2 == null)
                {
                    throw;
                }
                CQConnectorUtil.WriteStackToLog(ex2);
            }
            // The status is read before the body is drained. Consuming the entity releases the
            // connection for reuse, and headers stay readable afterwards because they are not part
            // of the entity.
            int status_code = response.getStatusLine().getStatusCode();
            EntityUtils.consume(response.getEntity());
            // Any 2xx or 3xx counts as success. So 200 or 204 succeed, while 404 or 423 fall to
            // the failure branch.
            if (status_code >= 200 && status_code < 400)
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP LOCK TOKEN response is GOOD, code = ").append(status_code).toString(), nodeName);
                // "<opaquelocktoken:xyz>" becomes "opaquelocktoken:xyz". If the response has no
                // header with this name, the call on the null header throws and the outer handler
                // logs it, so the method returns null.
                return ((BufferedHeader)response.getFirstHeader(LOCK_TOKEN_HEADER)).getValue().Replace("<", "").Replace(">", "");
            }
            else
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP LOCK TOKEN response is BAD, code = ").append(status_code).toString(), nodeName);
            }
        }
        catch (System.Exception ex) {
            java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
            if (ex2 == null)
            {
                throw;
            }
            CQConnectorUtil.WriteStackToLog(ex2, nodeName);
        }
        return null;
    }

    /// <summary>
    /// Locks nodeName through the versioncontrol servlet. It returns "" on success and null on
    /// failure, so callers must test for null, not for an empty string.
    /// </summary>
    public static string LockNodeHttp(string cmsSession, string nodeName)
    {
        CQConnectorUtil.WriteStringToLog("HTTP LOCK NODE", nodeName);
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
            string location = URIUtil.encodeQuery(new java.lang.StringBuilder(targetHost.toURI()).append("/bin/fmdita/versioncontrol").toString());
            HttpPost httpLock = new HttpPost(location);
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeHttp} HttpPost uri ").append(location).toString());
            // The form is URL-encoded as UTF-8. For filePath "/content/a.xml" the body is
            // "_charset_=utf-8&filePath=%2Fcontent%2Fa.xml&operation=lockfile".
            ArrayList urlParameters = new ArrayList();
            urlParameters.add(new BasicNameValuePair("_charset_", "utf-8"));
            urlParameters.add(new BasicNameValuePair("filePath", nodeName));
            urlParameters.add(new BasicNameValuePair("operation", "lockfile"));
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeHttp} HttpPost basic name valie pair _charset_ utf-8 filePath operation lockfile").append(nodeName).toString());
            UrlEncodedFormEntity entity = new UrlEncodedFormEntity(urlParameters, "UTF-8");
            httpLock.setEntity(entity);
            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            if (config != null)
            {
                httpLock.setConfig(config);
            }
            HttpResponse response = ((HttpClient)httpclient).execute(targetHost, httpLock, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            try
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("locknodehttp :: response ").append(response.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception ex) {
                java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
                if (ex2 == null)
                {
                    throw;
                }
                CQConnectorUtil.WriteStackToLog(ex2);
            }
            int statusCode = response.getStatusLine().getStatusCode();
            EntityUtils.consume(response.getEntity());
            // Success means 200 to 399. No token is returned because this route gives no
            // Lock-Token value to read.
            if (statusCode >= 200 && statusCode < 400)
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP LOCK NODE response is GOOD, code = ").append(statusCode).toString(), nodeName);
                return "";
            }
            else
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP LOCK NODE response is BAD, code = ").append(statusCode).toString(), nodeName);
            }
        }
        catch (System.Exception ex) {
            java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
            if (ex2 == null)
            {
                throw;
            }
            CQConnectorUtil.WriteStackToLog(ex2, nodeName);
        }
        return null;
    }

    /// <summary>
    /// Sends a WebDAV UNLOCK for remoteURI under the same jcr:root path LockNodeWebdav uses. It
    /// returns true only for a 2xx or 3xx status.
    /// </summary>
    public static bool UnlockNodeWebdav(string cmsSession, string remoteURI, string lockToken)
    {
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
            string location = URIUtil.encodeQuery(new java.lang.StringBuilder(targetHost.toURI()).append(getServerRootPath(cmsSession)).append(remoteURI).toString());
            CQConnectorUtil.WriteStringToLog("HTTP UNLOCK TOKEN ", location);
            UnlockMethod httpUnLock = new UnlockMethod(java.net.URI.create(location));
            // The token is sent exactly as passed. No angle brackets are added back here, so the
            // caller supplies the header value in the form the server expects.
            httpUnLock.addHeader("Lock-Token", lockToken);
            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            if (config != null)
            {
                httpUnLock.setConfig(config);
            }
            HttpResponse response = ((HttpClient)httpclient).execute(targetHost, httpUnLock, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            try
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("unlock node http :: response ").append(response.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception ex) {
                java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
                if (ex2 == null)
                {
                    throw;
                }
                CQConnectorUtil.WriteStackToLog(ex2);
            }
            int statusCode = response.getStatusLine().getStatusCode();
            EntityUtils.consume(response.getEntity());
            // Any other status, or a handled exception, ends in false.
            if (statusCode >= 200 && statusCode < 400)
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP UNLOCK TOKEN response is good, code = ").append(statusCode).toString(), location);
                return true;
            }
            else
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP UNLOCK TOKEN response is bad, code = ").append(statusCode).toString(), location);
            }
        }
        catch (System.Exception ex) {
            java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
            if (ex2 == null)
            {
                throw;
            }
            CQConnectorUtil.WriteStackToLog(ex2, remoteURI);
        }
        return false;
    }

    /// <summary>
    /// Unlocks through the versioncontrol servlet with operation "unlockfile". It mirrors
    /// LockNodeHttp's form but reports the result as true or false.
    /// </summary>
    public static bool UnlockNodeHttp(string cmsSession, string remoteURI)
    {
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
            string location = URIUtil.encodeQuery(new java.lang.StringBuilder(targetHost.toURI()).append("/bin/fmdita/versioncontrol").toString());
            HttpPost httpUnlock = new HttpPost(location);
            CQConnectorUtil.WriteStringToLog("HTTP UNLOCK NODE", location);
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeHttp} HttpPost uri ").append(location).toString());
            ArrayList urlParameters = new ArrayList();
            urlParameters.add(new BasicNameValuePair("_charset_", "utf-8"));
            // remoteURI goes into the form as a plain path. It is not joined to the jcr:root
            // prefix as in the WebDAV methods.
            urlParameters.add(new BasicNameValuePair("filePath", remoteURI));
            urlParameters.add(new BasicNameValuePair("operation", "unlockfile"));
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{LockNodeHttp} HttpPost basic name valie pair _charset_ utf-8 filePath operation unlockfile").append(remoteURI).toString());
            UrlEncodedFormEntity entity = new UrlEncodedFormEntity(urlParameters, "UTF-8");
            httpUnlock.setEntity(entity);
            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            if (config != null)
            {
                httpUnlock.setConfig(config);
            }
            HttpResponse response = ((HttpClient)httpclient).execute(targetHost, httpUnlock, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            try
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("unlock node http :: response ").append(response.getStatusLine().getReasonPhrase()).toString());
            }
            catch (System.Exception ex) {
                java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
                if (ex2 == null)
                {
                    throw;
                }
                CQConnectorUtil.WriteStackToLog(ex2);
            }
            int statusCode = response.getStatusLine().getStatusCode();
            EntityUtils.consume(response.getEntity());
            // 2xx and 3xx return true. Other statuses and handled exceptions return false.
            if (statusCode >= 200 && statusCode < 400)
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP UNLOCK NODE response is GOOD = ").append(statusCode).toString(), location);
                return true;
            }
            else
            {
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("HTTP UNLOCK NODE response is BAD = ").append(statusCode).toString(), location);
                EntityUtils.consume(response.getEntity());
            }
        }
        catch (System.Exception ex) {
            java.lang.Exception ex2 = global::IKVM.Runtime.ByteCodeHelper.MapException<java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
            if (ex2 == null)
            {
                throw;
            }
            CQConnectorUtil.WriteStackToLog(ex2, remoteURI);
        }
        return false;
    }

    /// <summary>
    /// Runs once before any static member is used, so the session map exists before the first
    /// lookup. The map is concurrent because all of these static methods share it across sessions.
    /// The proxy fields start empty, with port 0.
    /// </summary>
    static MyHttpClient()
    {
        MyHttpClient.MAX_PROPS = 100;
        MyHttpClient._METADATA_ = "metadata.json";
        MyHttpClient.m_SessionHttpClientMap = new java.util.concurrent.ConcurrentHashMap();
        MyHttpClient.m_proxyType = "";
        MyHttpClient.m_proxyServer = "";
        MyHttpClient.m_proxyPort = 0;
    }

    public MyHttpClient() : base()
    {
    }
}
