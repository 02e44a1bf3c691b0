namespace FMXSLTJava
{
	/// <summary>
	/// The host's callback: document and diagnostic events, and the entity and DTD boundaries that
	/// FMXSLTJavaLayer calls on it directly. A host that resolves entities implements
	/// IFMEntityResolver as well.
	/// </summary>
	public interface IFMXSLTJavaHandler : IFMContentHandler, IFMErrorHandler
	{
		void StartEntity(string str);

		void EndEntity(string str);

		void StartDTD(string str1, string str2, string str3);

		void EndDTD();
	}
}
