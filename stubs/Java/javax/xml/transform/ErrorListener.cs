// Stand-in for the Java class library (JAXP): javax.xml.transform.ErrorListener, the transformer's diagnostics.
namespace javax.xml.transform
{
	public partial interface ErrorListener
	{
		void warning(TransformerException exception);

		void error(TransformerException exception);

		void fatalError(TransformerException exception);
	}
}
