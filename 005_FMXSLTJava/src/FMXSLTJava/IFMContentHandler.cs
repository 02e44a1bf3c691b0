/*
 * Receives the start of a document, with an identifier that may be null, and its end.
 */
using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	public interface IFMContentHandler
	{
		void StartDocument(string documentId);
		
		void EndDocument();
	}
}

#pragma warning restore 1591
