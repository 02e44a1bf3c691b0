// Stand-in for Apache HttpClient 4 (org.apache.http.message): name/value pairs, headers and the
// response object that the stand-in client returns.
using System.Collections.Generic;

namespace org.apache.http.message
{
	public class BasicNameValuePair : java.lang.Object, NameValuePair
	{
		private readonly string name;
		private readonly string value;

		/// <summary>
		/// A null name is kept here, while the library's BasicNameValuePair rejects it with
		/// IllegalArgumentException.
		/// </summary>
		public BasicNameValuePair(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual string getValue()
		{
			return value;
		}

		public override string toString()
		{
			return value == null ? name : name + "=" + value;
		}
	}

	public class BufferedHeader : java.lang.Object, Header
	{
		private readonly string name;
		private readonly string value;

		internal BufferedHeader(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual string getValue()
		{
			return value;
		}

		public override string toString()
		{
			return name + ": " + value;
		}
	}

	/// <summary>A received response: status, headers in arrival order and the body, if any.</summary>
	internal sealed class BasicHttpResponse : java.lang.Object, HttpResponse, StatusLine
	{
		private readonly int statusCode;
		private readonly string reasonPhrase;
		private readonly List<Header> headers;
		private readonly HttpEntity entity;

		internal BasicHttpResponse(int statusCode, string reasonPhrase, List<Header> headers, HttpEntity entity)
		{
			this.statusCode = statusCode;
			this.reasonPhrase = reasonPhrase;
			this.headers = headers;
			this.entity = entity;
		}

		public StatusLine getStatusLine()
		{
			// The response serves as its own status line in this stub, whereas the library's
			// BasicHttpResponse holds a separate StatusLine object.
			return this;
		}

		public int getStatusCode()
		{
			return statusCode;
		}

		public string getReasonPhrase()
		{
			return reasonPhrase;
		}

		public HttpEntity getEntity()
		{
			return entity;
		}

		public Header[] getHeaders(string name)
		{
			return headers.FindAll(h => string.Equals(h.getName(), name, global::System.StringComparison.OrdinalIgnoreCase)).ToArray();
		}

		public Header getFirstHeader(string name)
		{
			Header[] found = getHeaders(name);
			return found.Length == 0 ? null : found[0];
		}

		public override string toString()
		{
			return "HTTP/1.1 " + statusCode + " " + reasonPhrase + " [" + string.Join(", ", headers) + "]";
		}
	}
}
