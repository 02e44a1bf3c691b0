/*
 * Receives parser diagnostics with their identifiers and line and column, plus plain messages such
 * as the text of exceptions caught at document start or end.
 */
using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	public interface IFMErrorHandler
	{
		void FatalError(string message, string publicId, string systemId, int lineNumber, int columnNumber);
		
		void Warning(string message, string publicId, string systemId, int lineNumber, int columnNumber);
		
		void Error(string message, string publicId, string systemId, int lineNumber, int columnNumber);
		
		void Message(string message);
	}
}

#pragma warning restore 1591
