// Stand-in for Apache HttpClient 4 (org.apache.http): the core message types as part 003 calls them.
namespace org.apache.http
{
	public interface HttpRequest
	{
	}

	public interface HttpResponse
	{
		StatusLine getStatusLine();

		/// <summary>Null when the response can carry no body (HEAD, 204, 304).</summary>
		HttpEntity getEntity();

		Header[] getHeaders(string name);

		/// <summary>The first header of that name, or null.</summary>
		Header getFirstHeader(string name);
	}

	public interface HttpEntity
	{
		java.io.InputStream getContent();
	}

	public interface Header
	{
		string getName();

		string getValue();
	}

	public interface StatusLine
	{
		int getStatusCode();

		string getReasonPhrase();
	}

	public interface NameValuePair
	{
		string getName();

		string getValue();
	}

	public interface HttpResponseInterceptor
	{
		void process(HttpResponse response, protocol.HttpContext context);
	}

	/// <summary>Scheme, host name and port (-1 for the scheme's default) of a server.</summary>
	public sealed class HttpHost : java.lang.Object
	{
		private readonly string hostname;
		private readonly int port;
		private readonly string scheme;

		public HttpHost(string hostname, int port, string scheme)
		{
			this.hostname = hostname;
			this.port = port;
			this.scheme = scheme == null ? "http" : scheme.ToLowerInvariant();
		}

		public string getHostName()
		{
			return hostname;
		}

		public int getPort()
		{
			return port;
		}

		/// <summary>"scheme://host" plus ":port" when a port was given.</summary>
		public string toURI()
		{
			return scheme + "://" + hostname + (port == -1 ? "" : ":" + port);
		}

		public override string toString()
		{
			return toURI();
		}

		internal int EffectivePort()
		{
			return port != -1 ? port : scheme == "https" ? 443 : 80;
		}
	}
}

namespace org.apache.http.protocol
{
	public interface HttpContext
	{
	}
}

namespace org.apache.http.client
{
	public interface HttpClient
	{
		HttpResponse execute(HttpHost target, HttpRequest request, org.apache.http.protocol.HttpContext context);
	}
}
