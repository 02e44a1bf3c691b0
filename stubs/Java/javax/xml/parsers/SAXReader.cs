// Stand-in for the Java class library (JAXP): the SAX parser behind SAXParser.getXMLReader(). It reads
// with System.Xml's XmlTextReader under an XmlValidatingReader that validates nothing but applies the DTD's
// attribute defaults, and sends content, DTD, entity and error events to the handlers set on it; external
// entities go first to its EntityResolver (EntityResolver2 gets name and base as well).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace javax.xml.parsers
{
	internal sealed class SAXReader : java.lang.Object, org.xml.sax.XMLReader, org.xml.sax.Locator
	{
		private const string LexicalHandlerProperty = "http://xml.org/sax/properties/lexical-handler";
		private const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";
		private org.xml.sax.ContentHandler contentHandler;
		private org.xml.sax.ErrorHandler errorHandler;
		private org.xml.sax.EntityResolver entityResolver;
		private org.xml.sax.ext.LexicalHandler lexicalHandler;
		private readonly Dictionary<string, bool> features = new Dictionary<string, bool>();
		private string systemId;
		private IXmlLineInfo lineInfo;
		private string[] doctype;
		private string entityName;

		public org.xml.sax.ContentHandler getContentHandler()
		{
			return contentHandler;
		}

		public void setContentHandler(org.xml.sax.ContentHandler handler)
		{
			contentHandler = handler;
		}

		public org.xml.sax.ErrorHandler getErrorHandler()
		{
			return errorHandler;
		}

		public void setErrorHandler(org.xml.sax.ErrorHandler handler)
		{
			errorHandler = handler;
		}

		public org.xml.sax.EntityResolver getEntityResolver()
		{
			return entityResolver;
		}

		public void setEntityResolver(org.xml.sax.EntityResolver resolver)
		{
			entityResolver = resolver;
		}

		/// <summary>
		/// Any name is stored, though parse reads only the namespaces feature; Java's parser throws
		/// SAXNotRecognizedException for unknown names.
		/// </summary>
		public void setFeature(string name, bool value)
		{
			features[name] = value;
		}

		public void setProperty(string name, object value)
		{
			// Only the lexical-handler property is recognized; others, such as the
			// declaration-handler one that Java's parser supports, throw here.
			if (name != LexicalHandlerProperty)
			{
				throw new org.xml.sax.SAXNotRecognizedException("Property: " + name);
			}
			lexicalHandler = (org.xml.sax.ext.LexicalHandler)value;
		}

		public string getPublicId()
		{
			return null;
		}

		public string getSystemId()
		{
			return systemId;
		}

		public int getLineNumber()
		{
			return lineInfo == null ? -1 : lineInfo.LineNumber;
		}

		public int getColumnNumber()
		{
			return lineInfo == null ? -1 : lineInfo.LinePosition;
		}

		/// <summary>
		/// Only the source's system id is read; a byte or character stream set on it is ignored,
		/// whereas Java reads such a stream first.
		/// </summary>
		public void parse(org.xml.sax.InputSource input)
		{
			systemId = input.getSystemId();
			doctype = ReadDoctype(systemId);
			entityName = null;
			SystemIds ids = new SystemIds(LookUpEntity, href => doctype != null && href == doctype[1]);
			org.xml.sax.ContentHandler content = contentHandler ?? new org.xml.sax.helpers.DefaultHandler();
			org.xml.sax.ext.LexicalHandler lexical = lexicalHandler ?? new org.xml.sax.ext.DefaultHandler2();
			using (Stream stream = SystemIds.Open(systemId))
			{
				XmlTextReader text = new XmlTextReader(ids.Token(systemId), stream);
				text.XmlResolver = ids;
				text.DtdProcessing = DtdProcessing.Parse;
				text.Normalization = true;
				XmlValidatingReader reader = new XmlValidatingReader(text);
				reader.ValidationType = ValidationType.None;
				reader.XmlResolver = ids;
				reader.EntityHandling = EntityHandling.ExpandCharEntities;
				reader.Namespaces = !features.TryGetValue("http://xml.org/sax/features/namespaces", out bool namespaces) || namespaces;
				lineInfo = reader;
				try
				{
					content.setDocumentLocator(this);
					content.startDocument();
					Read(reader, content, lexical);
					content.endDocument();
				}
				catch (XmlException ex)
				{
					org.xml.sax.SAXParseException e = new org.xml.sax.SAXParseException(ex.Message, null, systemId, ex.LineNumber, ex.LinePosition);
					errorHandler?.fatalError(e);
					throw e;
				}
				finally
				{
					lineInfo = null;
				}
			}
		}

		private void Read(XmlValidatingReader reader, org.xml.sax.ContentHandler content, org.xml.sax.ext.LexicalHandler lexical)
		{
			Stack<List<string>> scopes = new Stack<List<string>>();
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						string uri = reader.NamespaceURI, localName = reader.LocalName, qName = reader.Name;
						bool empty = reader.IsEmptyElement;
						org.xml.sax.helpers.AttributesImpl atts = new org.xml.sax.helpers.AttributesImpl();
						List<string> prefixes = new List<string>();
						while (reader.MoveToNextAttribute())
						{
							if (reader.Namespaces && reader.NamespaceURI == XmlnsNamespace)
							{
								string prefix = reader.Prefix.Length == 0 ? "" : reader.LocalName;
								prefixes.Add(prefix);
								content.startPrefixMapping(prefix, reader.Value);
							}
							else
							{
								// Every attribute is reported as CDATA, where Java reports the
								// type the DTD declares, such as ID or NMTOKEN.
								atts.addAttribute(reader.NamespaceURI, reader.LocalName, reader.Name, "CDATA", reader.Value);
							}
						}
						reader.MoveToElement();
						content.startElement(uri, localName, qName, atts);
						scopes.Push(prefixes);
						if (empty)
						{
							EndElement(content, scopes, uri, localName, qName);
						}
						break;
					case XmlNodeType.EndElement:
						EndElement(content, scopes, reader.NamespaceURI, reader.LocalName, reader.Name);
						break;
					case XmlNodeType.Text:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						if (scopes.Count > 0)
						{
							char[] text = reader.Value.ToCharArray();
							content.characters(text, 0, text.Length);
						}
						break;
					case XmlNodeType.CDATA:
						char[] data = reader.Value.ToCharArray();
						lexical.startCDATA();
						content.characters(data, 0, data.Length);
						lexical.endCDATA();
						break;
					case XmlNodeType.Comment:
						char[] comment = reader.Value.ToCharArray();
						lexical.comment(comment, 0, comment.Length);
						break;
					case XmlNodeType.ProcessingInstruction:
						content.processingInstruction(reader.Name, reader.Value);
						break;
					case XmlNodeType.DocumentType:
						// Nothing inside the DTD, such as its comments or Java's [dtd] entity
						// bounds, is reported between these two calls.
						lexical.startDTD(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"));
						lexical.endDTD();
						break;
					case XmlNodeType.EntityReference:
						lexical.startEntity(reader.Name);
						entityName = reader.Name;
						reader.ResolveEntity();
						break;
					case XmlNodeType.EndEntity:
						lexical.endEntity(reader.Name);
						break;
				}
			}
		}

		private static void EndElement(org.xml.sax.ContentHandler content, Stack<List<string>> scopes, string uri, string localName, string qName)
		{
			content.endElement(uri, localName, qName);
			foreach (string prefix in scopes.Pop())
			{
				content.endPrefixMapping(prefix);
			}
		}

		/// <summary>Name, public id and system id of the document type, read ahead because System.Xml
		/// loads the external subset before it shows the declaration; null without one.</summary>
		private static string[] ReadDoctype(string systemId)
		{
			using (Stream stream = SystemIds.Open(systemId))
			{
				XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
				try
				{
					using (XmlReader reader = XmlReader.Create(stream, settings))
					{
						while (reader.Read() && reader.NodeType != XmlNodeType.Element)
						{
							if (reader.NodeType == XmlNodeType.DocumentType)
							{
								return new[] { reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM") };
							}
						}
					}
				}
				catch (XmlException)
				{
				}
			}
			return null;
		}

		private Stream LookUpEntity(string href, string baseId, string resolved)
		{
			org.xml.sax.InputSource source = null;
			bool dtd = doctype != null && href == doctype[2] && entityName == null;
			string publicId = dtd ? doctype[1] : null;
			if (entityResolver is org.xml.sax.ext.EntityResolver2 resolver2)
			{
				source = resolver2.resolveEntity(dtd ? "[dtd]" : entityName, publicId, baseId, href);
			}
			else if (entityResolver != null)
			{
				source = entityResolver.resolveEntity(publicId, resolved);
			}
			// Only the resolver's system id is used; a stream on the returned InputSource, which
			// Java would read, is ignored.
			return SystemIds.Open(source != null && source.getSystemId() != null ? source.getSystemId() : resolved);
		}
	}
}
