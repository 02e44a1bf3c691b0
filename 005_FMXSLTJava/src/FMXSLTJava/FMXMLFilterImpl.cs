/*
 * Sits in a SAX filter chain and reports document, entity, DTD and parse-error events to the
 * shared FMXSLTJavaLayer object. Only start and end of document are also passed on to the base
 * XMLFilterImpl. setDocumentLocator stores the locator so that startDocument can derive a document
 * identifier, and endDocument clears it. Entity resolution asks the layer for a local path and
 * turns it into a file URL InputSource; it returns null when there is no path. Instances come only
 * from GetInstance, so the stored locator is shared by every caller.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	[ImplementsAttribute(new string[] {
		"org.xml.sax.ext.EntityResolver2",
		"org.xml.sax.ext.LexicalHandler"
	})]
	public class FMXMLFilterImpl : org.xml.sax.helpers.XMLFilterImpl, org.xml.sax.ext.EntityResolver2, org.xml.sax.EntityResolver, org.xml.sax.ext.LexicalHandler
	{
		
		// Holds the single instance that GetInstance creates lazily; it is public, so code can
		// also read or replace it directly.
		public static FMXMLFilterImpl m_fmXMLFilterImpl;
		
		// Set by setDocumentLocator, read by startDocument and reset to null by endDocument.
		private org.xml.sax.Locator m_locator;
		
		[LineNumberTable(new byte[] {
			159, 137, 98, 136, 171
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public static FMXMLFilterImpl GetInstance()
		{
			// The first call creates the instance, and every later call returns that same object.
			if (m_fmXMLFilterImpl == null)
			{
				m_fmXMLFilterImpl = new FMXMLFilterImpl();
			}
			return m_fmXMLFilterImpl;
		}
		
		[LineNumberTable(new byte[] {
			159, 135, 98, 233, 52, 232, 78
		}), MethodImpl(MethodImplOptions.NoInlining)]
		private FMXMLFilterImpl()
		{
			// The constructor is private, so GetInstance is the only way to get an instance.
			this.m_locator = null;
		}
		
		[LineNumberTable(new byte[] {
			159, 133, 66, 131, 137, 152, 173, 204, 
			121, 99, 130, 145
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void startDocument()
		{
			// Stays null if no locator was supplied before the document started.
			string documentId = null;
			if (this.m_locator != null)
			{
				string systemId = this.m_locator.getSystemId();
				documentId = systemId;
				// Example: a system id of "" falls back to the public id. A null system id leaves
				// documentId null without checking the public id.
				if (systemId != null && documentId.Length == 0)
				{
					documentId = this.m_locator.getPublicId();
				}
			}
			// The layer is told before the base class forwards the event downstream.
			global::FMXSLTJavaLayer.GetInstance().StartDocument(documentId);
			try
			{
				base.startDocument();
			}
			catch (org.xml.sax.SAXException ex)
			{
				// A SAXException from downstream is reported as a message and swallowed, so it
				// does not propagate to the parser.
				global::FMXSLTJavaLayer.GetInstance().Message(ex.getMessage());
			}
		}
		
		[LineNumberTable(new byte[] {
			159, 127, 66, 136, 203, 121, 99, 130,
			145
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void endDocument()
		{
			// Clearing it stops the next document from reusing this document's locator if no new
			// one is set.
			this.m_locator = null;
			global::FMXSLTJavaLayer.GetInstance().EndDocument();
			try
			{
				base.endDocument();
			}
			catch (org.xml.sax.SAXException ex)
			{
				global::FMXSLTJavaLayer.GetInstance().Message(ex.getMessage());
			}
		}
		
		[LineNumberTable(new byte[] {
			159, 123, 98, 136, 104
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void setDocumentLocator(org.xml.sax.Locator locator)
		{
			// Stored before forwarding so that startDocument can read it.
			this.m_locator = locator;
			base.setDocumentLocator(locator);
		}
		
		[LineNumberTable(new byte[] {
			159, 121, 98, 142, 204, 159, 18, 130,
			195
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override org.xml.sax.InputSource resolveEntity(string publicId, string systemId)
		{
			// A null or empty path means no mapping, and null is returned so the parser resolves
			// the entity itself.
			string localPath = global::FMXSLTJavaLayer.GetInstance().ResolveEntity(publicId, systemId);
			if (localPath != null && localPath.Length != 0)
			{
				try
				{
					// toURI makes the path absolute, and the parser then reads the entity from the
					// resulting file URL string.
					return new org.xml.sax.InputSource(new java.io.File(localPath).toURI().toURL().toExternalForm());
				}
				catch (global::java.net.MalformedURLException)
				{
					// If the URL cannot be formed, the result is the same as having no mapping.
					return null;
				}
			}
			return null;
		}
		
		[LineNumberTable(new byte[] {
			159, 116, 98, 145, 204, 159, 18, 130,
			195
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual org.xml.sax.InputSource resolveEntity(string name, string publicId, string baseURI, string systemId)
		{
			// This EntityResolver2 form also passes the entity name and base URI to the layer and
			// converts the result the same way.
			string localPath = global::FMXSLTJavaLayer.GetInstance().ResolveEntity(name, publicId, baseURI, systemId);
			if (localPath != null && localPath.Length != 0)
			{
				try
				{
					return new org.xml.sax.InputSource(new java.io.File(localPath).toURI().toURL().toExternalForm());
				}
				catch (global::java.net.MalformedURLException)
				{
					return null;
				}
			}
			return null;
		}
		
		[LineNumberTable(new byte[] {
			159, 111, 98, 108
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void startEntity(string name)
		{
			// Entity and DTD boundaries go only to the layer and are not passed downstream.
			global::FMXSLTJavaLayer.GetInstance().StartEntity(name);
		}
		
		[LineNumberTable(new byte[] {
			159, 110, 162, 108
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void endEntity(string name)
		{
			global::FMXSLTJavaLayer.GetInstance().EndEntity(name);
		}
		
		[LineNumberTable(new byte[] {
			159, 108, 98, 110
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void startDTD(string name, string publicId, string systemId)
		{
			global::FMXSLTJavaLayer.GetInstance().StartDTD(name, publicId, systemId);
		}
		
		[LineNumberTable(new byte[] {
			159, 107, 162, 107
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void endDTD()
		{
			global::FMXSLTJavaLayer.GetInstance().EndDTD();
		}
		
		[LineNumberTable(new byte[] {
			159, 105, 98, 127, 10
		}), Throws(new string[] {
			"org.xml.sax.SAXParseException"
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void fatalError(org.xml.sax.SAXParseException e)
		{
			// The exception is not rethrown. Its details go to the layer, and the base error
			// handling is bypassed.
			global::FMXSLTJavaLayer.GetInstance().FatalError(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
		}
		
		[LineNumberTable(new byte[] {
			159, 104, 162, 127, 10
		}), Throws(new string[] {
			"org.xml.sax.SAXParseException"
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void warning(org.xml.sax.SAXParseException e)
		{
			// Warnings are handled in the same way, without rethrowing.
			global::FMXSLTJavaLayer.GetInstance().Warning(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
		}
		
		[LineNumberTable(new byte[] {
			159, 102, 98, 127, 10
		}), Throws(new string[] {
			"org.xml.sax.SAXParseException"
		}), MethodImpl(MethodImplOptions.NoInlining)]
		public override void error(org.xml.sax.SAXParseException e)
		{
			// Recoverable errors are also only reported to the layer.
			global::FMXSLTJavaLayer.GetInstance().Error(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
		}

		// Comments and CDATA boundaries are ignored.
		[LineNumberTable(167)]
		[Throws(new string[] { "org.xml.sax.SAXException" })]
		public virtual void comment(char[] ch, int start, int length)
		{
		}

		[LineNumberTable(172)]
		[Throws(new string[] { "org.xml.sax.SAXException" })]
		public virtual void endCDATA()
		{
		}

		[LineNumberTable(177)]
		[Throws(new string[] { "org.xml.sax.SAXException" })]
		public virtual void startCDATA()
		{
		}

		// Null means no external subset is supplied for documents that lack a DOCTYPE.
		[LineNumberTable(182)]
		[Throws(new string[] { "org.xml.sax.SAXException", "java.io.IOException" })]
		public virtual org.xml.sax.InputSource getExternalSubset(string name, string baseURI)
		{
			return null;
		}
	}
}

#pragma warning restore 1591
