// Stand-in for Apache HttpClient 4 (org.apache.http.impl.*, org.apache.http.auth): the client and its
// builder over System.Net.Http, with one cookie store per client, pre-emptive Basic authentication
// from the call's context, redirects followed for GET and HEAD only, and a proxy from the request config.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using org.apache.http.auth;
using org.apache.http.client.methods;
using org.apache.http.client.protocol;
using org.apache.http.message;

namespace org.apache.http.auth
{
	public class UsernamePasswordCredentials : java.lang.Object
	{
		private readonly string userName;
		private readonly string password;

		public UsernamePasswordCredentials(string userName, string password)
		{
			this.userName = userName;
			this.password = password;
		}

		public virtual string getUserName()
		{
			return userName;
		}

		public virtual string getPassword()
		{
			return password;
		}
	}

	/// <summary>A host name and port (-1 for any port) that credentials apply to.</summary>
	public class AuthScope : java.lang.Object
	{
		internal readonly string host;
		internal readonly int port;

		public AuthScope(string host, int port)
		{
			this.host = host;
			this.port = port;
		}
	}
}

namespace org.apache.http.impl.auth
{
	public class BasicScheme : java.lang.Object
	{
	}
}

namespace org.apache.http.impl.conn
{
	public class PoolingHttpClientConnectionManager : java.lang.Object
	{
		internal int maxPerRoute = 2;

		/// <summary>
		/// Ignored in this stub, unlike HttpClient, where it caps the connections across all
		/// routes; only the per-route maximum reaches the .NET handler.
		/// </summary>
		public virtual void setMaxTotal(int max)
		{
		}

		public virtual void setDefaultMaxPerRoute(int max)
		{
			maxPerRoute = max;
		}
	}
}

namespace org.apache.http.conn
{
	/// <summary>The server could not be reached (connection refused, unknown host).</summary>
	public class HttpHostConnectException : java.io.IOException
	{
		internal HttpHostConnectException(string message, global::System.Exception cause) : base(message, cause)
		{
		}
	}
}

namespace org.apache.http.impl.client
{
	public class BasicCredentialsProvider : java.lang.Object
	{
		private readonly List<KeyValuePair<AuthScope, UsernamePasswordCredentials>> entries = new List<KeyValuePair<AuthScope, UsernamePasswordCredentials>>();

		public virtual void setCredentials(AuthScope authscope, UsernamePasswordCredentials credentials)
		{
			entries.Add(new KeyValuePair<AuthScope, UsernamePasswordCredentials>(authscope, credentials));
		}

		internal UsernamePasswordCredentials Find(HttpHost host)
		{
			for (int i = entries.Count - 1; i >= 0; i--)
			{
				AuthScope scope = entries[i].Key;
				// A null host never matches here, unlike HttpClient's AuthScope, where a null host
				// means any host.
				if (string.Equals(scope.host, host.getHostName(), global::System.StringComparison.OrdinalIgnoreCase) && (scope.port == -1 || scope.port == host.EffectivePort()))
				{
					return entries[i].Value;
				}
			}
			return null;
		}
	}

	/// <summary>Hosts that get their authentication scheme on the first request, without a challenge.</summary>
	public class BasicAuthCache : java.lang.Object
	{
		private readonly List<HttpHost> hosts = new List<HttpHost>();

		public virtual void put(HttpHost host, org.apache.http.impl.auth.BasicScheme authScheme)
		{
			// The scheme argument is ignored in this stub; a listed host always gets Basic
			// credentials, whatever scheme was put.
			hosts.Add(host);
		}

		internal bool Has(HttpHost host)
		{
			return hosts.Exists(h => string.Equals(h.getHostName(), host.getHostName(), global::System.StringComparison.OrdinalIgnoreCase) && h.EffectivePort() == host.EffectivePort());
		}
	}

	public class HttpClients : java.lang.Object
	{
		public static HttpClientBuilder custom()
		{
			return new HttpClientBuilder();
		}
	}

	public class HttpClientBuilder : java.lang.Object
	{
		private org.apache.http.impl.conn.PoolingHttpClientConnectionManager connectionManager;
		private readonly List<HttpResponseInterceptor> interceptors = new List<HttpResponseInterceptor>();

		public HttpClientBuilder setConnectionManager(org.apache.http.impl.conn.PoolingHttpClientConnectionManager connManager)
		{
			connectionManager = connManager;
			return this;
		}

		public HttpClientBuilder addInterceptorLast(HttpResponseInterceptor itcp)
		{
			interceptors.Add(itcp);
			return this;
		}

		public CloseableHttpClient build()
		{
			return new CloseableHttpClient(connectionManager == null ? 2 : connectionManager.maxPerRoute, interceptors.ToArray());
		}
	}

	/// <summary>
	/// Sends requests through System.Net.Http. All requests of one client share its cookie store;
	/// one .NET client is kept per proxy in use.
	/// </summary>
	public class CloseableHttpClient : java.lang.Object, org.apache.http.client.HttpClient
	{
		private readonly CookieContainer cookies = new CookieContainer();
		private readonly ConcurrentDictionary<string, global::System.Net.Http.HttpClient> clients = new ConcurrentDictionary<string, global::System.Net.Http.HttpClient>();
		private readonly int maxPerRoute;
		private readonly HttpResponseInterceptor[] interceptors;

		internal CloseableHttpClient(int maxPerRoute, HttpResponseInterceptor[] interceptors)
		{
			this.maxPerRoute = maxPerRoute;
			this.interceptors = interceptors;
		}

		private global::System.Net.Http.HttpClient ClientFor(HttpHost proxy)
		{
			return clients.GetOrAdd(proxy == null ? "" : proxy.toURI(), key =>
			{
				HttpClientHandler handler = new HttpClientHandler();
				handler.CookieContainer = cookies;
				handler.UseCookies = true;
				handler.AllowAutoRedirect = false;
				handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
				handler.UseProxy = key.Length != 0;
				if (key.Length != 0)
				{
					handler.Proxy = new WebProxy(key);
				}
				try
				{
					handler.MaxConnectionsPerServer = maxPerRoute;
				}
				catch (global::System.Exception)
				{
					// Left at the platform's default where the property is not supported.
				}
				return new global::System.Net.Http.HttpClient(handler) { Timeout = global::System.Threading.Timeout.InfiniteTimeSpan };
			});
		}

		/// <summary>
		/// Sends the request, follows redirects of a GET or HEAD, reads the whole body and hands the
		/// response to the interceptors. Failures to reach the server throw java.io.IOException.
		/// </summary>
		public virtual HttpResponse execute(HttpHost target, HttpRequest request, org.apache.http.protocol.HttpContext context)
		{
			HttpRequestBase req = (HttpRequestBase)request;
			string method = req.getMethod();
			global::System.Uri uri;
			try
			{
				uri = new global::System.Uri(req.uri.StartsWith("/") ? target.toURI() + req.uri : req.uri, global::System.UriKind.Absolute);
			}
			catch (global::System.UriFormatException ex)
			{
				throw new java.lang.IllegalArgumentException(ex.Message);
			}
			string authorization = null;
			HttpClientContext clientContext = context as HttpClientContext;
			if (clientContext != null && clientContext.authCache != null && clientContext.credentialsProvider != null && clientContext.authCache.Has(target))
			{
				UsernamePasswordCredentials credentials = clientContext.credentialsProvider.Find(target);
				if (credentials != null)
				{
					authorization = "Basic " + global::System.Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.getUserName() + ":" + credentials.getPassword()));
				}
			}
			global::System.Net.Http.HttpClient client = ClientFor(req.getConfig() == null ? null : req.getConfig().getProxy());
			// As Apache's default retry handler, a request without a body is sent again, up to three
			// more times, when an I/O error other than a failed connection ends it; that includes the
			// IOException of a response interceptor.
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					BasicHttpResponse response = SendFollowingRedirects(client, req, method, uri, target, authorization);
					foreach (HttpResponseInterceptor interceptor in interceptors)
					{
						interceptor.process(response, context);
					}
					return response;
				}
				catch (java.io.IOException ex) when (attempt <= 3 && !(req is HttpEntityEnclosingRequestBase) && !(ex is org.apache.http.conn.HttpHostConnectException))
				{
				}
			}
		}

		private static BasicHttpResponse SendFollowingRedirects(global::System.Net.Http.HttpClient client, HttpRequestBase req, string method, global::System.Uri uri, HttpHost target, string authorization)
		{
			for (int redirects = 0; ; redirects++)
			{
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri);
				HttpEntity entity = req is HttpEntityEnclosingRequestBase enclosing ? enclosing.getEntity() : null;
				if (entity != null)
				{
					message.Content = ((org.apache.http.entity.AbstractHttpEntity)entity).ToContent();
				}
				message.Headers.ExpectContinue = false;
				foreach (KeyValuePair<string, string> header in req.headers)
				{
					if (header.Key.StartsWith("Content-", global::System.StringComparison.OrdinalIgnoreCase))
					{
						if (message.Content != null)
						{
							message.Content.Headers.Remove(header.Key);
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
					// "Connection: keep-alive" is left to the platform, which keeps connections alive anyway.
					else if (!header.Key.Equals("Connection", global::System.StringComparison.OrdinalIgnoreCase))
					{
						message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				if (authorization != null && string.Equals(uri.Host, target.getHostName(), global::System.StringComparison.OrdinalIgnoreCase))
				{
					message.Headers.TryAddWithoutValidation("Authorization", authorization);
				}
				BasicHttpResponse response = Send(client, message, method);
				int status = response.getStatusCode();
				Header location = response.getFirstHeader("Location");
				// Only GET and HEAD follow redirects here, unlike HttpClient's default strategy,
				// which also follows a 303 after any method and re-sends it as GET; after 50
				// redirects this stub returns the last redirect response, where HttpClient throws
				// a RedirectException.
				if ((method == "GET" || method == "HEAD") && (status == 301 || status == 302 || status == 303 || status == 307 || status == 308) && location != null && redirects < 50)
				{
					uri = new global::System.Uri(uri, location.getValue());
					continue;
				}
				return response;
			}
		}

		private static BasicHttpResponse Send(global::System.Net.Http.HttpClient client, HttpRequestMessage message, string method)
		{
			try
			{
				using (HttpResponseMessage reply = client.SendAsync(message, HttpCompletionOption.ResponseContentRead).Result)
				{
					List<Header> headers = new List<Header>();
					AddHeaders(headers, reply.Headers);
					if (reply.Content != null)
					{
						AddHeaders(headers, reply.Content.Headers);
					}
					int status = (int)reply.StatusCode;
					HttpEntity entity = null;
					if (method != "HEAD" && status != 204 && status != 304 && reply.Content != null)
					{
						string contentType = reply.Content.Headers.ContentType == null ? null : reply.Content.Headers.ContentType.ToString();
						entity = new ResponseEntity(reply.Content.ReadAsByteArrayAsync().Result, contentType);
					}
					return new BasicHttpResponse(status, reply.ReasonPhrase, headers, entity);
				}
			}
			catch (global::System.AggregateException ex)
			{
				global::System.Exception cause = ex.GetBaseException();
				for (global::System.Exception inner = cause; inner != null; inner = inner.InnerException)
				{
					if (inner is global::System.Net.Sockets.SocketException)
					{
						// Any socket failure, an unknown host included, becomes
						// HttpHostConnectException in this stub, unlike HttpClient, which throws
						// java.net.UnknownHostException for an unknown host.
						throw new org.apache.http.conn.HttpHostConnectException(cause.Message, cause);
					}
				}
				throw new java.io.IOException(cause.Message, cause);
			}
			finally
			{
				message.Dispose();
			}
		}

		private static void AddHeaders(List<Header> list, global::System.Net.Http.Headers.HttpHeaders headers)
		{
			foreach (KeyValuePair<string, IEnumerable<string>> header in headers)
			{
				foreach (string value in header.Value)
				{
					list.Add(new BufferedHeader(header.Key, value));
				}
			}
		}
	}

	/// <summary>A received body, read in full, with its Content-Type.</summary>
	internal sealed class ResponseEntity : java.lang.Object, HttpEntity
	{
		internal readonly byte[] bytes;
		internal readonly string contentType;

		internal ResponseEntity(byte[] bytes, string contentType)
		{
			this.bytes = bytes;
			this.contentType = contentType;
		}

		public java.io.InputStream getContent()
		{
			return new org.apache.http.impl.client.ContentInputStream(bytes);
		}
	}

	/// <summary>A java.io.InputStream over a body held in memory.</summary>
	internal sealed class ContentInputStream : java.io.InputStream
	{
		private readonly byte[] bytes;
		private int position;

		internal ContentInputStream(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public override int read()
		{
			return position < bytes.Length ? bytes[position++] : -1;
		}

		public override int read(byte[] b, int off, int len)
		{
			if (len == 0)
			{
				return 0;
			}
			int n = global::System.Math.Min(len, bytes.Length - position);
			if (n <= 0)
			{
				return -1;
			}
			global::System.Array.Copy(bytes, position, b, off, n);
			position += n;
			return n;
		}

		public override int available()
		{
			return bytes.Length - position;
		}
	}
}
