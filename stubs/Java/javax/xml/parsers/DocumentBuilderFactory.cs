// Stand-in for the Java class library: javax.xml.parsers.DocumentBuilderFactory, making
// DocumentBuilders over System.Xml. Features are recorded; external entities and DTDs are never
// fetched.
using System.Collections.Generic;

namespace javax.xml.parsers
{
	public partial class DocumentBuilderFactory : java.lang.Object
	{
		private readonly Dictionary<string, bool> features = new Dictionary<string, bool>();

		private bool validating;

		protected DocumentBuilderFactory()
		{
		}

		public static DocumentBuilderFactory newInstance()
		{
			return new DocumentBuilderFactory();
		}

		public virtual void setFeature(string name, bool value)
		{
			features[name] = value;
		}

		public virtual void setValidating(bool validating)
		{
			this.validating = validating;
		}

		public virtual DocumentBuilder newDocumentBuilder()
		{
			return new DocumentBuilder();
		}
	}
}
