// Stand-in for the Java class library (JAXP): how the SAX and XSLT stand-ins treat system ids. They are
// kept as strings and resolved the way java.net.URI does (System.Uri on Mono would turn an escaped
// backslash into a folder separator); System.Xml sees only "sysid:N" tokens standing for them. The lookup
// given to the constructor answers each resolved id with a stream; with none, the id's own file is opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace javax.xml.parsers
{
	internal sealed class SystemIds : XmlUrlResolver
	{
		private const string Scheme = "sysid:";
		private static readonly Regex HasScheme = new Regex("^[A-Za-z][A-Za-z0-9+.-]*:");
		private readonly List<string[]> ids = new List<string[]>();
		private readonly Func<string, string, string, Stream> lookup;
		private readonly Predicate<string> skip;

		/// <summary>The lookup gets (href as written, base, resolved id); skip names hrefs not to try at all.</summary>
		internal SystemIds(Func<string, string, string, Stream> lookup, Predicate<string> skip)
		{
			this.lookup = lookup;
			this.skip = skip;
		}

		internal string Token(string systemId)
		{
			return Add(systemId, null, systemId);
		}

		internal string SystemId(string uri)
		{
			if (uri != null && uri.StartsWith(Scheme, StringComparison.Ordinal))
			{
				return ids[int.Parse(uri.Substring(Scheme.Length))][2];
			}
			return uri;
		}

		private string Add(string href, string baseId, string systemId)
		{
			ids.Add(new[] { href, baseId, systemId });
			return Scheme + (ids.Count - 1);
		}

		public override Uri ResolveUri(Uri baseUri, string relativeUri)
		{
			if (skip != null && skip(relativeUri))
			{
				throw new XmlException("Not a system id: " + relativeUri);
			}
			string baseId = baseUri == null ? null : SystemId(baseUri.OriginalString);
			return new Uri(Add(relativeUri, baseId, Resolve(baseId, relativeUri)));
		}

		public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
		{
			string[] id = ids[int.Parse(absoluteUri.OriginalString.Substring(Scheme.Length))];
			return lookup == null ? Open(id[2]) : lookup(id[0], id[1], id[2]);
		}

		/// <summary>Resolves href against base as java.net.URI.resolve does for the usual relative forms.</summary>
		internal static string Resolve(string baseId, string href)
		{
			if (baseId == null || HasScheme.IsMatch(href))
			{
				return href;
			}
			string prefix = HasScheme.Match(baseId).Value;
			string path = baseId.Substring(prefix.Length);
			if (path.StartsWith("//", StringComparison.Ordinal))
			{
				int end = path.IndexOf('/', 2);
				prefix += end < 0 ? path : path.Substring(0, end);
				path = end < 0 ? "/" : path.Substring(end);
			}
			if (href.StartsWith("/", StringComparison.Ordinal))
			{
				return prefix + href;
			}
			List<string> segments = new List<string>(path.Substring(0, path.LastIndexOf('/') + 1).Split('/'));
			segments.RemoveAt(segments.Count - 1);
			foreach (string segment in href.Split('/'))
			{
				if (segment == "..")
				{
					if (segments.Count > 1)
					{
						segments.RemoveAt(segments.Count - 1);
					}
				}
				else if (segment != ".")
				{
					segments.Add(segment);
				}
			}
			string last = href.Substring(href.LastIndexOf('/') + 1);
			if (last == "." || last == "..")
			{
				segments.Add("");
			}
			return prefix + string.Join("/", segments);
		}

		/// <summary>Opens a system id: file URLs and plain paths as files, anything else through System.Xml.</summary>
		internal static Stream Open(string systemId)
		{
			if (systemId == null)
			{
				throw new java.io.IOException("No system id");
			}
			string path = systemId;
			if (systemId.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				path = systemId.Substring(5);
				if (path.StartsWith("//", StringComparison.Ordinal))
				{
					path = path.Substring(path.IndexOf('/', 2) < 0 ? path.Length : path.IndexOf('/', 2));
				}
				path = Uri.UnescapeDataString(path);
			}
			else if (HasScheme.IsMatch(systemId))
			{
				try
				{
					return (Stream)new XmlUrlResolver().GetEntity(new Uri(systemId), null, typeof(Stream));
				}
				catch (Exception ex)
				{
					throw new java.io.IOException(ex.Message);
				}
			}
			if (!File.Exists(path))
			{
				throw new java.io.FileNotFoundException(path + " (No such file or directory)");
			}
			return File.OpenRead(path);
		}
	}
}
