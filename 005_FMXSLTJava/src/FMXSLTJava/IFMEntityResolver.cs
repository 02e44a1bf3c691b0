using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	/// <summary>
	/// Host side of entity resolution and of entity and DTD boundaries.
	/// </summary>
	public interface IFMEntityResolver
	{
		/// <summary>
		/// Returns a local file path, or null or empty to leave resolution to the parser.
		/// </summary>
		string ResolveEntity(string str1, string str2, string str3, string str4);
		
		string ResolveEntity(string str1, string str2);
		
		void StartEntity(string str);
		
		void EndEntity(string str);
		
		void StartDTD(string str1, string str2, string str3);
		
		void EndDTD();
	}
}

#pragma warning restore 1591
