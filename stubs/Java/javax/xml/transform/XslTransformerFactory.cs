// Stand-in for the Java class library (JAXP): the one XSLT processor that stands in for the factory classes
// of Xalan and Saxon, over System.Xml.Xsl.XslCompiledTransform (XSLT 1.0). Stylesheet includes, imports
// and document() go through the URIResolver first; an input is read through the XMLReader of its SAXSource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using javax.xml.parsers;

namespace javax.xml.transform
{
	internal sealed class XslTransformerFactory : TransformerFactory
	{
		internal static readonly string[] ClassNames = { "org.apache.xalan.processor.TransformerFactoryImpl", "net.sf.saxon.TransformerFactoryImpl" };
		internal const string MessageEmitterAttribute = "http://saxon.sf.net/feature/messageEmitterClass";
		private static readonly Regex PseudoAttribute = new Regex("([A-Za-z]+)\\s*=\\s*([\"'])(.*?)\\2");
		private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();
		private ErrorListener errorListener;
		private URIResolver uriResolver;
		private readonly string className;

		internal XslTransformerFactory(string className)
		{
			this.className = className;
		}

		public override void setAttribute(string name, object value)
		{
			attributes[name] = value;
		}

		public override void setErrorListener(ErrorListener listener)
		{
			errorListener = listener;
		}

		public override void setURIResolver(URIResolver resolver)
		{
			uriResolver = resolver;
		}

		public override Transformer newTransformer()
		{
			return new XslTransformer(this, null, null);
		}

		public override Transformer newTransformer(Source source)
		{
			SystemIds ids = Resolver();
			XslCompiledTransform xslt = new XslCompiledTransform();
			try
			{
				string systemId = source.getSystemId();
				XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = new SystemIds(null, null), CloseInput = true };
				using (XmlReader reader = XmlReader.Create(Open(source), settings, systemId == null ? null : ids.Token(systemId)))
				{
					try
					{
						xslt.Load(reader, new XsltSettings(true, false), ids);
					}
					catch (ArgumentNullException)
					{
						// Mono's XSLT loader throws this while wrapping the XmlException of a stylesheet that is not
						// well-formed; reading the stylesheet through raises that XmlException here.
						using (XmlReader again = XmlReader.Create(Open(source), settings, systemId == null ? null : ids.Token(systemId)))
						{
							while (again.Read())
							{
							}
						}
						throw;
					}
				}
			}
			catch (XsltException ex)
			{
				throw Report(new TransformerConfigurationException(ex.Message, new Location(ids.SystemId(ex.SourceUri), ex.LineNumber, ex.LinePosition), ex), errorListener);
			}
			catch (XmlException ex)
			{
				throw Report(new TransformerConfigurationException(ex.Message, new Location(ids.SystemId(ex.SourceUri), ex.LineNumber, ex.LinePosition), ex), errorListener);
			}
			catch (TransformerConfigurationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new TransformerConfigurationException(ex);
			}
			return new XslTransformer(this, xslt, source.getSystemId());
		}

		/// <summary>The stylesheet that the first matching xml-stylesheet instruction before the document
		/// element names, resolved against the source's system id; null when there is none.</summary>
		public override Source getAssociatedStylesheet(Source source, string media, string title, string charset)
		{
			string systemId = source.getSystemId();
			try
			{
				using (XmlReader reader = XmlReader.Create(SystemIds.Open(systemId), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
				{
					while (reader.Read() && reader.NodeType != XmlNodeType.Element)
					{
						if (reader.NodeType != XmlNodeType.ProcessingInstruction || reader.Name != "xml-stylesheet")
						{
							continue;
						}
						Dictionary<string, string> pseudo = new Dictionary<string, string>();
						foreach (Match match in PseudoAttribute.Matches(reader.Value))
						{
							pseudo[match.Groups[1].Value] = match.Groups[3].Value;
						}
						pseudo.TryGetValue("type", out string type);
						if (pseudo.ContainsKey("href") && (type == null || type.EndsWith("/xsl") || type.EndsWith("xml") || type.EndsWith("xslt+xml"))
							&& (media == null || (pseudo.TryGetValue("media", out string m) && m == media))
							&& (title == null || (pseudo.TryGetValue("title", out string t) && t == title)))
						{
							return new stream.StreamSource(SystemIds.Resolve(systemId, pseudo["href"]));
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new TransformerConfigurationException(ex);
			}
			return null;
		}

		internal ErrorListener ErrorListener => errorListener;

		internal bool Xalan => className == ClassNames[0];

		internal bool MessagesAsWarnings => attributes.TryGetValue(MessageEmitterAttribute, out object value) && "net.sf.saxon.serialize.MessageWarner".Equals(value);

		/// <summary>Resolver for includes, imports and document(): the URIResolver's Source, else the file.</summary>
		internal SystemIds Resolver()
		{
			return new SystemIds((href, baseId, resolved) =>
			{
				Source source = uriResolver?.resolve(href, baseId);
				return source == null ? SystemIds.Open(resolved) : Open(source);
			}, null);
		}

		internal static TransformerException Report(TransformerException e, ErrorListener listener)
		{
			try
			{
				listener?.fatalError(e);
			}
			catch (TransformerException)
			{
			}
			return e;
		}

		/// <summary>A Source as a document: read through its XMLReader (a new parser for a stream source)
		/// into an XmlDocument, or taken as it is when it is navigable already.</summary>
		internal static IXPathNavigable Load(Source source)
		{
			if (source is IXPathNavigable navigable)
			{
				return navigable;
			}
			org.xml.sax.XMLReader reader;
			org.xml.sax.InputSource input;
			if (source is sax.SAXSource saxSource)
			{
				reader = saxSource.getXMLReader() ?? new SAXParser().getXMLReader();
				input = saxSource.getInputSource();
			}
			else if (source is stream.StreamSource)
			{
				reader = new SAXParser().getXMLReader();
				input = new org.xml.sax.InputSource(source.getSystemId());
			}
			else
			{
				throw new TransformerException("Source not supported: " + source.GetType().FullName);
			}
			SAXDocumentBuilder builder = new SAXDocumentBuilder();
			reader.setContentHandler(builder);
			reader.parse(input);
			return builder.Document;
		}

		private static Stream Open(Source source)
		{
			if (source is stream.StreamSource)
			{
				return SystemIds.Open(source.getSystemId());
			}
			MemoryStream stream = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false }))
			{
				Load(source).CreateNavigator().WriteSubtree(writer);
			}
			stream.Position = 0;
			return stream;
		}
	}
}
