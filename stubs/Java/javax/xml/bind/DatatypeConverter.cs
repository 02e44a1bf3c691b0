// Stand-in for the Java class library (JAXB): javax.xml.bind.DatatypeConverter, the Base64 decoding called.
namespace javax.xml.bind
{
	public sealed partial class DatatypeConverter : java.lang.Object
	{
		private DatatypeConverter()
		{
		}

		public static byte[] parseBase64Binary(string lexicalXSDBase64Binary)
		{
			try
			{
				return global::System.Convert.FromBase64String(lexicalXSDBase64Binary);
			}
			catch (global::System.FormatException e)
			{
				throw new java.lang.IllegalArgumentException(e.Message);
			}
		}
	}
}
