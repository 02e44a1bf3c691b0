/*
 * Defines the HTTP helper types used by MyHttpClient. A response interceptor watches for 401
 * replies. On one it logs in again, stores any new token on the session's HttpRequestInfo, then
 * aborts the response with an IOException asking for a retry. HttpRequestInfo bundles one
 * session's client, target host, credentials, workspace, request config and token, and builds a
 * new HttpClientContext on each call. LABEL, LOCK and UNLOCK are custom entity-enclosing request
 * verbs, and InputStreamProvider supplies request bodies on demand.
 */
using org.apache.http;
using org.apache.http.auth;
using org.apache.http.client;
using org.apache.http.client.config;
using org.apache.http.client.methods;
using org.apache.http.client.protocol;
using org.apache.http.impl.auth;
using org.apache.http.impl.client;
using org.apache.http.protocol;
using java.io;
using System;
using java.util.concurrent;
using java.net;
using java.util;




public partial class MyHttpClient
{
    public partial class CustomHttpResponseInterceptor : HttpResponseInterceptor
    {
        /// <summary>
        /// Runs for every response. Any status other than 401 passes through untouched.
        /// </summary>
        [IKVM.Attributes.Throws(new string[] { "org.apache.commons.httpclient.HttpException", "java.io.IOException" })]
        [IKVM.Attributes.LineNumberTable(new byte[] { 160, 126, 117, 106, 138, 108, 107, 118, 103, 130, 138, 176 })]

        public virtual void process(HttpResponse response, HttpContext context)
        {
            
            if (response.getStatusLine().getStatusCode() == 401)
            {
                CQConnectorUtil.WriteStringToLog("Unauthorized. Authentication Failed.");
                CQConnectorUtil.WriteStringToLog("Login again to get token");

                // call the login method and refresh the login token
                String loginToken = GetToken(cmsSession);

                // If the token is null or empty, the stored token stays unchanged. The exception
                // below is thrown in both branches.
                if (loginToken != null && !java.lang.String.instancehelper_isEmpty(loginToken))
                {
                    // The session must already have an entry in this map; otherwise get returns
                    // null.
                    MyHttpClient.HttpRequestInfo httpRequestInfo = (MyHttpClient.HttpRequestInfo)m_SessionHttpClientMap.@get((Object)cmsSession);
                    httpRequestInfo.setLoginToken(loginToken);

                }
                else
                {
                    CQConnectorUtil.WriteStringToLog("CustomHttpResponseInterceptor :: Login failed");
                }

                String errorString = "Retry the Request";

                // A 401 therefore never reaches the caller as a normal response; the caller sees
                // an IOException instead.
                throw new IOException(errorString);
            }
        }
    }



    /// <summary>
    /// Holds per-session connection state. Only the login token can change after construction.
    /// </summary>
    public class HttpRequestInfo
    {
        private CloseableHttpClient client;
        private HttpHost targetHost;
        private UsernamePasswordCredentials credentials;
        private String workspace;
        private RequestConfig requestConfig;
        /// <summary>
        /// Null until a login succeeds. getContext uses a null value to choose username/password
        /// authentication.
        /// </summary>
        private String loginToken;

        public virtual UsernamePasswordCredentials getUserCredentials()
        {
            return this.credentials;
        }

        public virtual CloseableHttpClient getClient()
        {
            return this.client;
        }

        public virtual HttpHost getTargetHost()
        {
            return this.targetHost;
        }

        public virtual RequestConfig getRequestConfig()
        {
            return this.requestConfig;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 71, 134, 102, 173, 102, 104, 102, 97, 127, 1, 6, 197, 135, 103 })]
        public virtual HttpClientContext getContext()
        {
            // Caches a Basic scheme for the target host, so HttpClient sends the Authorization
            // header preemptively instead of waiting for a challenge.
            BasicAuthCache basicAuthCache = new BasicAuthCache();
            BasicScheme basicScheme = new BasicScheme();
            basicAuthCache.put(targetHost, basicScheme);
            HttpClientContext httpClientContext = HttpClientContext.create();
            // Once a token is set, no credentials provider is attached and the username and
            // password are not offered.
            if (loginToken == null)
            {
                BasicCredentialsProvider basicCredentialsProvider = new BasicCredentialsProvider();
                // Credentials are scoped to exactly this host and port.
                basicCredentialsProvider.setCredentials(new AuthScope(targetHost.getHostName(), targetHost.getPort()), credentials);
                httpClientContext.setCredentialsProvider(basicCredentialsProvider);
            }
            httpClientContext.setAuthCache(basicAuthCache);
            return httpClientContext;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 56, 104, 103, 103, 103, 104, 104, 103 })]
        public HttpRequestInfo(CloseableHttpClient client, HttpHost targetHost, UsernamePasswordCredentials credentials, String workspace, RequestConfig requestConfig)
        {
            this.client = client;
            this.targetHost = targetHost;
            this.credentials = credentials;
            this.workspace = workspace;
            this.requestConfig = requestConfig;
            // Starts with no token, so the first context built uses the username and password.
            this.loginToken = null;
        }

        public virtual void setLoginToken(String token)
        {
            this.loginToken = token;
        }

        public virtual String getWorkspace()
        {
            return this.workspace;
        }

        public virtual String getLoginToken()
        {
            return this.loginToken;
        }
    }

    /// <summary>
    /// Sends the custom LABEL verb with a body. It has a fixed header set, where Depth 0 limits the
    /// request to the target resource itself.
    /// </summary>
    [IKVM.Attributes.InnerClass(null, IKVM.Attributes.Modifiers.Private | IKVM.Attributes.Modifiers.Static)]
    internal class LabelMethod : HttpEntityEnclosingRequestBase
    {
        [IKVM.Attributes.LineNumberTable(new byte[] { 164, 72, 104, 167, 112, 112, 112, 112, 144, 112, 112 })]
        public LabelMethod(URI uri)
        {
            setURI(uri);
            addHeader("Accept-Encoding", "gzip,deflate,sdch");
            addHeader("Accept-Language", "en");
            addHeader("Content-Type", "application/xml");
            addHeader("Accept", "*/*");
            addHeader("Connection", "keep-alive");
            addHeader("Depth", "0");
            addHeader("Timeout", "Infinite");
        }

        /// <summary>
        /// HttpClient writes this string as the verb on the request line.
        /// </summary>
        public override string getMethod()
        {
            return "LABEL";
        }
    }

    /// <summary>
    /// Sends LOCK with the same fixed headers as LabelMethod, including Timeout: Infinite.
    /// </summary>
    [IKVM.Attributes.InnerClass(null, IKVM.Attributes.Modifiers.Private | IKVM.Attributes.Modifiers.Static)]
    internal class LockMethod : HttpEntityEnclosingRequestBase
    {
        [IKVM.Attributes.LineNumberTable(new byte[] { 164, 207, 104, 167, 112, 112, 112, 112, 144, 112, 112 })]
        public LockMethod(URI uri)
        {
            setURI(uri);
            addHeader("Accept-Encoding", "gzip,deflate,sdch");
            addHeader("Accept-Language", "en");
            addHeader("Content-Type", "application/xml");
            addHeader("Accept", "*/*");
            addHeader("Connection", "keep-alive");
            addHeader("Depth", "0");
            addHeader("Timeout", "Infinite");
        }

        public override string getMethod()
        {
            return "LOCK";
        }
    }

    /// <summary>
    /// Sets only the URI; any headers must be added by whoever sends it.
    /// </summary>
    [IKVM.Attributes.InnerClass(null, IKVM.Attributes.Modifiers.Protected | IKVM.Attributes.Modifiers.Static)]
    public class UnlockMethod : HttpEntityEnclosingRequestBase
    {
        [IKVM.Attributes.LineNumberTable(new byte[] { 164, 234, 104, 103 })]
        public UnlockMethod(URI uri)
        {
            setURI(uri);
        }

        public override string getMethod()
        {
            return "UNLOCK";
        }
    }

    /// <summary>
    /// Supplies a request body stream when asked, and may throw IOException.
    /// </summary>
    public interface InputStreamProvider
    {
        [IKVM.Attributes.Throws(new string[] { "java.io.IOException" })]
        InputStream getInputStream();
    }
}
