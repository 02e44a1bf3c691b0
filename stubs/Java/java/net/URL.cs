// Stand-in for the Java class library: java.net.URL, parsed and resolved against a context URL as
// Java does; a ".." that would climb above the root stays in the path.
using System.Collections.Generic;

namespace java.net
{
	public sealed partial class URL : java.lang.Object
	{
		/// <summary>
		/// Only these six protocols pass; Java accepts any protocol with a handler, such as "jrt".
		/// </summary>
		private static readonly string[] Known = { "http", "https", "ftp", "file", "jar", "mailto" };
		private readonly string protocol, authority, host, path, query, @ref;
		private readonly int port = -1;

		public URL(string spec) : this(null, spec)
		{
		}

		public URL(URL context, string spec)
		{
			string rest = spec.Trim();
			int colon = rest.IndexOf(':');
			int slash = rest.IndexOf('/');
			if (colon > 0 && (slash < 0 || colon < slash) && char.IsLetter(rest[0]))
			{
				protocol = rest.Substring(0, colon).ToLowerInvariant();
				rest = rest.Substring(colon + 1);
			}
			if (protocol == null || (context != null && protocol == context.protocol && !rest.StartsWith("/")))
			{
				if (context == null)
				{
					throw new MalformedURLException("no protocol: " + spec);
				}
				protocol = context.protocol;
				authority = context.authority;
				host = context.host;
				port = context.port;
				path = context.path;
				query = context.query;
			}
			if (global::System.Array.IndexOf(Known, protocol) < 0)
			{
				throw new MalformedURLException("unknown protocol: " + protocol);
			}
			int hash = rest.IndexOf('#');
			if (hash >= 0)
			{
				@ref = rest.Substring(hash + 1);
				rest = rest.Substring(0, hash);
			}
			if (rest.StartsWith("//"))
			{
				int end = rest.IndexOfAny(new[] { '/', '?' }, 2);
				authority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
				rest = end < 0 ? "" : rest.Substring(end);
				host = authority.Substring(authority.IndexOf('@') + 1);
				int portColon = host.LastIndexOf(':');
				port = -1;
				if (portColon >= 0 && !host.EndsWith("]"))
				{
					string p = host.Substring(portColon + 1);
					host = host.Substring(0, portColon);
					// A signed port such as "-5" is accepted, where Java throws
					// MalformedURLException for a port below -1.
					if (p.Length > 0 && !int.TryParse(p, out port))
					{
						throw new MalformedURLException("For input string: \"" + p + "\"");
					}
					port = p.Length == 0 ? -1 : port;
				}
				path = "";
				query = null;
			}
			int q = rest.IndexOf('?');
			if (q >= 0)
			{
				query = rest.Substring(q + 1);
				rest = rest.Substring(0, q);
			}
			else if (rest.Length > 0)
			{
				query = null;
			}
			if (rest.StartsWith("/"))
			{
				path = rest;
			}
			else if (rest.Length > 0)
			{
				string basePath = path ?? "";
				path = Normalize(basePath.Substring(0, basePath.LastIndexOf('/') + 1) + rest);
			}
			path = path ?? "";
			host = host ?? "";
		}

		// Drops "." segments and a name followed by "..", keeping a ".." with nothing left to drop.
		private static string Normalize(string p)
		{
			string[] segments = p.Split('/');
			List<string> result = new List<string>();
			for (int i = 0; i < segments.Length; i++)
			{
				string s = segments[i];
				bool last = i == segments.Length - 1;
				if (s == "." || (s == ".." && result.Count > 1 && result[result.Count - 1] != ".."))
				{
					if (s == "..")
					{
						result.RemoveAt(result.Count - 1);
					}
					if (last)
					{
						result.Add("");
					}
					continue;
				}
				result.Add(s);
			}
			return string.Join("/", result);
		}

		public string getProtocol()
		{
			return protocol;
		}

		public string getHost()
		{
			return host;
		}

		public int getPort()
		{
			return port;
		}

		public string getPath()
		{
			return path;
		}

		public string toExternalForm()
		{
			return protocol + ":" + (string.IsNullOrEmpty(authority) ? "" : "//" + authority) + path + (query == null ? "" : "?" + query) + (@ref == null ? "" : "#" + @ref);
		}

		/// <summary>
		/// With no equals or hashCode override, URLs compare by reference, unlike Java, which
		/// compares their parts.
		/// </summary>
		public override string toString()
		{
			return toExternalForm();
		}
	}
}
