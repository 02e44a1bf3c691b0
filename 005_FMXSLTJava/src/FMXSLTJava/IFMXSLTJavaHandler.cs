namespace FMXSLTJava
{
	/// <summary>
	/// The host's callback: document and diagnostic events, and the entity and DTD boundaries that
	/// FMXSLTJavaLayer calls on it directly. A host that resolves entities implements
	/// IFMEntityResolver as well.
	/// </summary>
	public interface IFMXSLTJavaHandler : IFMContentHandler, IFMErrorHandler
	{
		void StartEntity(string name);

		void EndEntity(string name);

		void StartDTD(string name, string publicId, string systemId);

		void EndDTD();
	}
}
