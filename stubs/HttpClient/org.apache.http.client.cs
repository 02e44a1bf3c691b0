// Stand-in for Apache HttpClient 4 (org.apache.http.client.*): request methods, per-request config,
// the per-call context, form bodies and form encoding, as part 003 calls them.
using System.Collections.Generic;
using System.Text;
using RequestConfig = org.apache.http.client.config.RequestConfig;

namespace org.apache.http.client.methods
{
	public abstract class HttpRequestBase : java.lang.Object, HttpRequest
	{
		internal string uri;
		internal readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		private RequestConfig config;

		public abstract string getMethod();

		public virtual void setURI(java.net.URI uri)
		{
			this.uri = uri.toString();
		}

		public virtual void addHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public virtual void setConfig(RequestConfig config)
		{
			this.config = config;
		}

		public virtual RequestConfig getConfig()
		{
			return config;
		}

		public override string toString()
		{
			return getMethod() + " " + uri + " HTTP/1.1";
		}
	}

	public abstract class HttpEntityEnclosingRequestBase : HttpRequestBase
	{
		private HttpEntity entity;

		public virtual void setEntity(HttpEntity entity)
		{
			this.entity = entity;
		}

		public virtual HttpEntity getEntity()
		{
			return entity;
		}

		/// <summary>Whether the request carries "Expect: 100-continue".</summary>
		public virtual bool expectContinue()
		{
			return headers.Exists(h => h.Key.Equals("Expect", global::System.StringComparison.OrdinalIgnoreCase) && h.Value.Equals("100-continue", global::System.StringComparison.OrdinalIgnoreCase));
		}
	}

	public class HttpGet : HttpRequestBase
	{
		/// <summary>
		/// The string is stored unchecked in this stub, unlike HttpClient, whose constructor parses
		/// it with URI.create and throws IllegalArgumentException at once; here a malformed URI
		/// fails only when the request is executed.
		/// </summary>
		public HttpGet(string uri)
		{
			this.uri = uri;
		}

		public override string getMethod()
		{
			return "GET";
		}
	}

	public class HttpDelete : HttpRequestBase
	{
		public HttpDelete(string uri)
		{
			this.uri = uri;
		}

		public override string getMethod()
		{
			return "DELETE";
		}
	}

	public class HttpPost : HttpEntityEnclosingRequestBase
	{
		public HttpPost(string uri)
		{
			this.uri = uri;
		}

		public override string getMethod()
		{
			return "POST";
		}
	}

	public class HttpPut : HttpEntityEnclosingRequestBase
	{
		public HttpPut(string uri)
		{
			this.uri = uri;
		}

		public override string getMethod()
		{
			return "PUT";
		}
	}
}

namespace org.apache.http.client.config
{
	public class RequestConfig : java.lang.Object
	{
		private readonly HttpHost proxy;

		private RequestConfig(HttpHost proxy)
		{
			this.proxy = proxy;
		}

		public static Builder custom()
		{
			return new Builder();
		}

		public virtual HttpHost getProxy()
		{
			return proxy;
		}

		public class Builder : java.lang.Object
		{
			private HttpHost proxy;

			public virtual Builder setProxy(HttpHost proxy)
			{
				this.proxy = proxy;
				return this;
			}

			public virtual RequestConfig build()
			{
				return new RequestConfig(proxy);
			}
		}
	}
}

namespace org.apache.http.client.protocol
{
	/// <summary>Per-call state: the credentials and the hosts to authenticate pre-emptively.</summary>
	public class HttpClientContext : java.lang.Object, org.apache.http.protocol.HttpContext
	{
		internal impl.client.BasicCredentialsProvider credentialsProvider;
		internal impl.client.BasicAuthCache authCache;

		public static HttpClientContext create()
		{
			return new HttpClientContext();
		}

		public virtual void setCredentialsProvider(impl.client.BasicCredentialsProvider credentialsProvider)
		{
			this.credentialsProvider = credentialsProvider;
		}

		public virtual void setAuthCache(impl.client.BasicAuthCache authCache)
		{
			this.authCache = authCache;
		}
	}
}

namespace org.apache.http.client.utils
{
	public class URLEncodedUtils : java.lang.Object
	{
		/// <summary>
		/// application/x-www-form-urlencoded: "name=value" pairs joined by '&amp;', a null value giving
		/// the bare name; letters, digits and "-_.*" stay, space becomes '+', the rest %XX (upper
		/// case) of the bytes in the given charset.
		/// </summary>
		public static string format(java.util.List parameters, string charset)
		{
			// A null charset throws here from Encoding.GetEncoding, unlike HttpClient, which
			// encodes with UTF-8 when no charset is given.
			Encoding encoding = Encoding.GetEncoding(charset);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < parameters.size(); i++)
			{
				NameValuePair pair = (NameValuePair)parameters.get(i);
				if (sb.Length > 0)
				{
					sb.Append('&');
				}
				sb.Append(Encode(pair.getName(), encoding));
				if (pair.getValue() != null)
				{
					sb.Append('=').Append(Encode(pair.getValue(), encoding));
				}
			}
			return sb.ToString();
		}

		private static string Encode(string text, Encoding encoding)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in encoding.GetBytes(text))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
				{
					sb.Append(c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}

namespace org.apache.http.client.entity
{
	/// <summary>
	/// A form body: "application/x-www-form-urlencoded; charset=..." in the given charset, or without
	/// a charset parameter and encoded as ISO-8859-1 when none is given.
	/// </summary>
	public class UrlEncodedFormEntity : org.apache.http.entity.StringEntity
	{
		public UrlEncodedFormEntity(java.util.List parameters) : base(utils.URLEncodedUtils.format(parameters, "ISO-8859-1"), "application/x-www-form-urlencoded", Encoding.GetEncoding("ISO-8859-1"))
		{
		}

		/// <summary>
		/// A null charset throws here, unlike HttpClient, which then encodes as ISO-8859-1 and
		/// sends the content type without a charset parameter.
		/// </summary>
		public UrlEncodedFormEntity(java.util.List parameters, string charset) : base(utils.URLEncodedUtils.format(parameters, charset), "application/x-www-form-urlencoded", charset)
		{
		}
	}
}
