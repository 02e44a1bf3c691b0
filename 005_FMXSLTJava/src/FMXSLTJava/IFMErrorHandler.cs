using IKVM.Runtime;


#pragma warning disable 1591

namespace FMXSLTJava
{
	/// <summary>
	/// Host side of parser diagnostics and of downstream handler failures.
	/// </summary>
	public interface IFMErrorHandler
	{
		/// <summary>
		/// Message, public id, system id, line and column from the parse exception.
		/// </summary>
		void FatalError(string str1, string str2, string str3, int i1, int i2);
		
		void Warning(string str1, string str2, string str3, int i1, int i2);
		
		void Error(string str1, string str2, string str3, int i1, int i2);
		
		/// <summary>
		/// Receives the text of SAXExceptions thrown by the downstream handler.
		/// </summary>
		void Message(string str);
	}
}

#pragma warning restore 1591
