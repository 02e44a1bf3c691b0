// Stand-in for the Java class library (JAXP): javax.xml.transform.TransformerFactory. newInstance() takes
// the class that the javax.xml.transform.TransformerFactory system property names; Xalan's and Saxon's
// factory class names (and no name) give the one stand-in processor over XslCompiledTransform (XSLT 1.0),
// any other name fails as JAXP does when the class is missing.
namespace javax.xml.transform
{
	public abstract partial class TransformerFactory : java.lang.Object
	{
		private const string FactoryProperty = "javax.xml.transform.TransformerFactory";

		protected TransformerFactory()
		{
		}

		public static TransformerFactory newInstance()
		{
			string name = java.lang.System.getProperty(FactoryProperty);
			if (name != null && global::System.Array.IndexOf(XslTransformerFactory.ClassNames, name) < 0)
			{
				throw new TransformerFactoryConfigurationError("Provider " + name + " not found");
			}
			return new XslTransformerFactory(name);
		}

		public abstract Transformer newTransformer(Source source);

		public abstract Transformer newTransformer();

		public abstract Source getAssociatedStylesheet(Source source, string media, string title, string charset);

		public abstract void setAttribute(string name, object value);

		public abstract void setErrorListener(ErrorListener listener);

		public abstract void setURIResolver(URIResolver resolver);
	}
}
