/// <summary>
/// Sends SAX parser callbacks for entity resolution, entity and DTD boundaries, and parse problems
/// to the object returned by FMXSLTJavaLayer.GetInstance(). Both resolveEntity overloads ask that
/// layer for a local path. When the path is non-empty, they wrap it as a file URL in an
/// InputSource. Otherwise they return null, which tells the parser to resolve the entity itself.
/// The entity and DTD callbacks pass their arguments through unchanged, in the order the parser
/// raises them. The three problem callbacks reduce each SAXParseException to its message, public
/// id, system id, line and column, and none of them rethrows it.
/// </summary>
public class FMSAXEventHandler : org.xml.sax.ext.DefaultHandler2
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(8)]
	public FMSAXEventHandler()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 139, 98, 142, 204, 159, 18, 130, 195
	})]
	public override org.xml.sax.InputSource resolveEntity(string publicId, string systemId)
	{
		// The layer decides the mapping, and an empty string is handled exactly like null.
		string localPath = FMXSLTJavaLayer.GetInstance().ResolveEntity(publicId, systemId);
		if (localPath != null && !java.lang.String.instancehelper_isEmpty(localPath))
		{
			org.xml.sax.InputSource result;
			try
			{
				// The chain File, URI, URL, external form turns the path into an absolute file URL
				// string that the InputSource uses as its system id. For example, /tmp/x.dtd
				// becomes file:/tmp/x.dtd, and a relative path is first made absolute against the
				// working directory.
				result =
					new org.xml.sax.InputSource(new java.io.File(
						localPath).toURI().toURL().toExternalForm());
			}
			catch (java.net.MalformedURLException)
			{
				// A path that cannot form a URL is dropped without a report, leaving resolution to
				// the parser.
				return null;
			}
			return result;
		}
		return null;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 134, 98, 145, 204, 159, 18, 130, 195
	})]
	public override org.xml.sax.InputSource resolveEntity(string name, string publicId, string baseURI, string systemId)
	{
		// The entity name and base URI are forwarded as well; everything after this call matches
		// the two-argument overload.
		string localPath = FMXSLTJavaLayer.GetInstance().ResolveEntity(name, publicId, baseURI, systemId);
		if (localPath != null && !java.lang.String.instancehelper_isEmpty(localPath))
		{
			org.xml.sax.InputSource result;
			try
			{
				result =
					new org.xml.sax.InputSource(new java.io.File(
						localPath).toURI().toURL().toExternalForm());
			}
			catch (java.net.MalformedURLException)
			{
				return null;
			}
			return result;
		}
		return null;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 129, 98, 108
	})]
	public override void startEntity(string name)
	{
		// Reports where the parser starts reading the named entity; endEntity reports where it
		// finishes.
		FMXSLTJavaLayer.GetInstance().StartEntity(name);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 128, 162, 108
	})]
	public override void endEntity(string name)
	{
		FMXSLTJavaLayer.GetInstance().EndEntity(name);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 126, 98, 110
	})]
	public override void startDTD(string name, string publicId, string systemId)
	{
		// Passes the DOCTYPE name and its external identifiers; endDTD marks the end of the
		// declarations.
		FMXSLTJavaLayer.GetInstance().StartDTD(name, publicId, systemId);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 125, 162, 107
	})]
	public override void endDTD()
	{
		FMXSLTJavaLayer.GetInstance().EndDTD();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("org.xml.sax.SAXParseException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 123, 98, 127, 10
	})]
	public override void fatalError(org.xml.sax.SAXParseException e)
	{
		// Only the text and position of the exception reach the layer; the exception object itself
		// goes no further.
		FMXSLTJavaLayer.GetInstance().FatalError(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("org.xml.sax.SAXParseException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 122, 162, 127, 10
	})]
	public override void warning(org.xml.sax.SAXParseException e)
	{
		FMXSLTJavaLayer.GetInstance().Warning(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("org.xml.sax.SAXParseException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 120, 98, 127, 10
	})]
	public override void error(org.xml.sax.SAXParseException e)
	{
		FMXSLTJavaLayer.GetInstance().Error(e.getMessage(), e.getPublicId(), e.getSystemId(), e.getLineNumber(), e.getColumnNumber());
	}
}
