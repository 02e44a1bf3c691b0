// Stand-in for the Java class library (JAXP): javax.xml.transform.Transformer, one compiled stylesheet
// (or the identity copy) applied to a Source, written to a Result.
namespace javax.xml.transform
{
	public abstract partial class Transformer : java.lang.Object
	{
		protected Transformer()
		{
		}

		public abstract void transform(Source source, Result result);

		public abstract void setParameter(string name, object value);

		public abstract void setOutputProperty(string name, string value);

		public abstract void setErrorListener(ErrorListener listener);
	}
}
