// Stand-in for json-simple (org.json.simple.parser.ParseException): thrown for text that is not JSON.
namespace org.json.simple.parser
{
	public class ParseException : java.lang.Exception
	{
		public ParseException(string message) : base(message)
		{
		}
	}
}
