/// <summary>
/// Reports XSLT transformer problems to the object from FMXSLTJavaLayer.GetInstance(). Each
/// callback first picks the longest available text through getExceptionMessage. If the exception
/// carries a locator, the callback sends that text with the locator's public id, system id, line
/// and column. Without a locator it sends the text alone through Message. warning and error then
/// return normally, while fatalError rethrows the same exception after reporting it, so the layer
/// always hears of a fatal problem before it propagates.
/// </summary>
public class FMTransformerEventHandler : java.lang.Object, javax.xml.transform.ErrorListener
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 131, 98, 153, 136, 150, 141, 150, 205, 125,
		101, 125, 133, 131
	})]
	private string getExceptionMessage(javax.xml.transform.TransformerException e)
	{
		// Picks the longest of three candidate messages: the exception's own message, its wrapped
		// exception's message, and its cause's message. A null or missing message counts as empty,
		// so the result is never null.
		string wrappedMessage = "";
		string causeMessage = "";
		string ownMessage = "";
		string result = "";
		ownMessage = java.lang.Throwable.instancehelper_getMessage(e) ?? "";
		if (e.getException() != null && java.lang.Throwable.instancehelper_getMessage(e.getException()) != null)
		{
			wrappedMessage = java.lang.Throwable.instancehelper_getMessage(e.getException());
		}
		if (e.getCause() != null && java.lang.Throwable.instancehelper_getMessage(e.getCause()) != null)
		{
			causeMessage = java.lang.Throwable.instancehelper_getMessage(e.getCause());
		}
		// Ties go to the earlier candidate in the order own, wrapped, cause. For example, own "x"
		// has length 1, wrapped "bad token" has length 9 and cause is empty: the first test fails
		// because 1 < 9, the second passes, and the wrapped message is returned.
		if (java.lang.String.instancehelper_length(ownMessage) >= java.lang.String.instancehelper_length(wrappedMessage) && java.lang.String.instancehelper_length(ownMessage) >= java.lang.String.instancehelper_length(causeMessage))
		{
			result = ownMessage;
		}
		else if (java.lang.String.instancehelper_length(wrappedMessage) >= java.lang.String.instancehelper_length(ownMessage) && java.lang.String.instancehelper_length(wrappedMessage) >= java.lang.String.instancehelper_length(causeMessage))
		{
			result = wrappedMessage;
		}
		else
		{
			// This branch is reached only when the cause message is strictly longer than both
			// other candidates.
			result = causeMessage;
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(5)]
	public FMTransformerEventHandler()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("javax.xml.transform.TransformerException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 140, 130, 137, 105, 159, 27, 172
	})]
	public virtual void fatalError(javax.xml.transform.TransformerException e)
	{
		string exceptionMessage = getExceptionMessage(e);
		// Without a locator there is no position to give, so only the text goes out.
		if (e.getLocator() != null)
		{
			FMXSLTJavaLayer.GetInstance().FatalError(exceptionMessage, e.getLocator().getPublicId(), e.getLocator().getSystemId(), e.getLocator().getLineNumber(), e.getLocator().getColumnNumber());
		}
		else
		{
			FMXSLTJavaLayer.GetInstance().Message(exceptionMessage);
		}
		// Throwing from fatalError makes the transformer stop. The report above runs first, so the
		// layer records the problem even though the exception ends processing.
		throw e;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("javax.xml.transform.TransformerException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 136, 66, 137, 105, 159, 27, 108
	})]
	public virtual void warning(javax.xml.transform.TransformerException e)
	{
		// This does the same reporting as fatalError but returns normally, letting the
		// transformation go on.
		string exceptionMessage = getExceptionMessage(e);
		if (e.getLocator() != null)
		{
			FMXSLTJavaLayer.GetInstance().Warning(exceptionMessage, e.getLocator().getPublicId(), e.getLocator().getSystemId(), e.getLocator().getLineNumber(), e.getLocator().getColumnNumber());
		}
		else
		{
			FMXSLTJavaLayer.GetInstance().Message(exceptionMessage);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::IKVM.Attributes.Throws("javax.xml.transform.TransformerException")]
	[IKVM.Attributes.LineNumberTable(new byte[]
	{
		159, 134, 162, 137, 105, 159, 27, 108
	})]
	public virtual void error(javax.xml.transform.TransformerException e)
	{
		string exceptionMessage = getExceptionMessage(e);
		if (e.getLocator() != null)
		{
			// A recoverable error is reported with its location but not rethrown, unlike
			// fatalError.
			FMXSLTJavaLayer.GetInstance().Error(exceptionMessage, e.getLocator().getPublicId(), e.getLocator().getSystemId(), e.getLocator().getLineNumber(), e.getLocator().getColumnNumber());
		}
		else
		{
			FMXSLTJavaLayer.GetInstance().Message(exceptionMessage);
		}
	}
}
