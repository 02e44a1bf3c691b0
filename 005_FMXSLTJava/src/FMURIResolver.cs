/*
 * Resolves URIs that a transformation asks for by getting a local file path from FMXSLTJavaLayer.
 * The file is returned as a SAXSource that is parsed through the XML filter from
 * FMJAXPInvoker.GetInstance(). A null return lets the processor resolve the URI itself.
 */
using sharpen.renamed;
public class FMURIResolver : java.lang.Object, javax.xml.transform.URIResolver
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(11)]
	public FMURIResolver()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("javax.xml.transform.TransformerException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 138, 66, 144, 207, 159, 33, 130, 209
	})]
	public virtual javax.xml.transform.Source resolve(string href,
		string @base)
	{
		// href is passed as the system id and base as the base URI, with no name or public id.
		string localPath = FMXSLTJavaLayer.GetInstance().ResolveEntity(null,
			null, @base, href);
		if (localPath != null && !java.lang.String.instancehelper_isEmpty(localPath))
		{
			javax.xml.transform.sax.SAXSource result;
			try
			{
				result =
					new javax.xml.transform.sax.SAXSource(
					FMJAXPInvoker.GetInstance().GetXMLFilter(),
					new org.xml.sax.InputSource(new java.io.File(
					localPath).toURI().toURL().toExternalForm()));
			}
			catch (java.net.MalformedURLException ex)
			{
				// Unlike the SAX handler, a path that cannot form a URL is reported through
				// Message before resolution falls back to null.
				FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(ex));
				return null;
			}
			return result;
		}
		return null;
	}
}
