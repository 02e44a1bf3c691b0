/*
 * Maps entity identifiers to local file paths, where null or empty means no mapping, and receives
 * entity and DTD boundaries.
 */
using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	public interface IFMEntityResolver
	{
		string ResolveEntity(string name, string publicId, string baseURI, string systemId);
		
		string ResolveEntity(string publicId, string systemId);
		
		void StartEntity(string name);
		
		void EndEntity(string name);
		
		void StartDTD(string name, string publicId, string systemId);
		
		void EndDTD();
	}
}

#pragma warning restore 1591
