namespace FMXSLTJava
{
	/// <summary>
	/// The host's callback: document, diagnostic and entity events in one type, as
	/// FMXSLTJavaLayer calls them.
	/// </summary>
	public interface IFMXSLTJavaHandler : IFMContentHandler, IFMErrorHandler, IFMEntityResolver
	{
	}
}
