/*
 * Makes one attempt to open a CRX session from fixed settings, printing the stack trace of any
 * Java-mapped exception instead of letting it escape.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;

public class CQConnectorTest : java.lang.Object
{
	[LineNumberTable(2)]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public CQConnectorTest()
	{
	}

	[LineNumberTable(new byte[]
	{
		159, 152, 191, 24, 230, 69, 255, 20, 73, 99,
		144
	})]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void main(string[] args)
	{
		try
		{
			// Positional values, passed unchanged and in this order as the first six arguments of
			// CreateCRXSession.
			string[] settings = new string[6]
			{
				"aemserver",
				"http://localhost:4502",
				"admin",
				"admin",
				"C:\\Users\\jdoe\\Documents\\aem_local",
				"crx.default"
			};
			CQConnectorInterface cQConnectorInterface = new CQConnectorInterface();
			cQConnectorInterface.CreateCRXSession(settings[0], settings[1], settings[2], settings[3], settings[4], settings[5], true, false, false);
		}
		catch (System.Exception ex)
		{
			java.lang.Exception t = ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.None);
			// A null mapping means there is no Java exception to print, so the original exception
			// is rethrown.
			if (t == null)
			{
				throw;
			}
			Throwable.instancehelper_printStackTrace(t);
		}
	}
}
