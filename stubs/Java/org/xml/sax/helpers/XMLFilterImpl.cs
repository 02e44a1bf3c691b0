// Stand-in for the Java class library (SAX): org.xml.sax.helpers.XMLFilterImpl, a reader that sits on a
// parent reader, takes its events and passes them on to its own handlers.
namespace org.xml.sax.helpers
{
	public partial class XMLFilterImpl : java.lang.Object, XMLReader, EntityResolver, ContentHandler, ErrorHandler
	{
		private XMLReader parent;
		private EntityResolver entityResolver;
		private ContentHandler contentHandler;
		private ErrorHandler errorHandler;

		public XMLFilterImpl()
		{
		}

		public XMLFilterImpl(XMLReader parent)
		{
			this.parent = parent;
		}

		public virtual void setParent(XMLReader parent)
		{
			this.parent = parent;
		}

		public virtual XMLReader getParent()
		{
			return parent;
		}

		public virtual void setFeature(string name, bool value)
		{
			if (parent == null)
			{
				throw new SAXNotRecognizedException("Feature: " + name);
			}
			parent.setFeature(name, value);
		}

		public virtual void setProperty(string name, object value)
		{
			if (parent == null)
			{
				throw new SAXNotRecognizedException("Property: " + name);
			}
			parent.setProperty(name, value);
		}

		public virtual void setEntityResolver(EntityResolver resolver)
		{
			entityResolver = resolver;
		}

		public virtual EntityResolver getEntityResolver()
		{
			return entityResolver;
		}

		public virtual void setContentHandler(ContentHandler handler)
		{
			contentHandler = handler;
		}

		public virtual ContentHandler getContentHandler()
		{
			return contentHandler;
		}

		public virtual void setErrorHandler(ErrorHandler handler)
		{
			errorHandler = handler;
		}

		public virtual ErrorHandler getErrorHandler()
		{
			return errorHandler;
		}

		public virtual void parse(InputSource input)
		{
			if (parent == null)
			{
				throw new java.lang.NullPointerException("No parent for filter");
			}
			parent.setEntityResolver(this);
			parent.setContentHandler(this);
			parent.setErrorHandler(this);
			parent.parse(input);
		}

		public virtual InputSource resolveEntity(string publicId, string systemId)
		{
			return entityResolver == null ? null : entityResolver.resolveEntity(publicId, systemId);
		}

		public virtual void setDocumentLocator(Locator locator)
		{
			contentHandler?.setDocumentLocator(locator);
		}

		public virtual void startDocument()
		{
			contentHandler?.startDocument();
		}

		public virtual void endDocument()
		{
			contentHandler?.endDocument();
		}

		public virtual void startPrefixMapping(string prefix, string uri)
		{
			contentHandler?.startPrefixMapping(prefix, uri);
		}

		public virtual void endPrefixMapping(string prefix)
		{
			contentHandler?.endPrefixMapping(prefix);
		}

		public virtual void startElement(string uri, string localName, string qName, Attributes atts)
		{
			contentHandler?.startElement(uri, localName, qName, atts);
		}

		public virtual void endElement(string uri, string localName, string qName)
		{
			contentHandler?.endElement(uri, localName, qName);
		}

		public virtual void characters(char[] ch, int start, int length)
		{
			contentHandler?.characters(ch, start, length);
		}

		public virtual void ignorableWhitespace(char[] ch, int start, int length)
		{
			contentHandler?.ignorableWhitespace(ch, start, length);
		}

		public virtual void processingInstruction(string target, string data)
		{
			contentHandler?.processingInstruction(target, data);
		}

		public virtual void skippedEntity(string name)
		{
			contentHandler?.skippedEntity(name);
		}

		public virtual void warning(SAXParseException e)
		{
			errorHandler?.warning(e);
		}

		public virtual void error(SAXParseException e)
		{
			errorHandler?.error(e);
		}

		public virtual void fatalError(SAXParseException e)
		{
			errorHandler?.fatalError(e);
		}
	}
}
