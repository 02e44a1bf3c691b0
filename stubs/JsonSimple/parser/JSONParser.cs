// Stand-in for json-simple (org.json.simple.parser.JSONParser): JSON text to JSONObject, JSONArray,
// string, java.lang.Long, java.lang.Double, java.lang.Boolean or null, read with Newtonsoft.Json.
using Newtonsoft.Json;

namespace org.json.simple.parser
{
	public class JSONParser : java.lang.Object
	{
		/// <summary>Parses one JSON value; text that is not JSON throws ParseException.</summary>
		public virtual object parse(string s)
		{
			if (s == null)
			{
				throw new java.lang.NullPointerException();
			}
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new global::System.IO.StringReader(s)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					if (!reader.Read())
					{
						throw new ParseException("Unexpected end of input");
					}
					object value = ReadValue(reader);
					if (reader.Read())
					{
						throw new ParseException("Unexpected token " + reader.TokenType + " at position " + reader.LinePosition);
					}
					return value;
				}
			}
			catch (JsonException ex)
			{
				throw new ParseException(ex.Message);
			}
		}

		private static object ReadValue(JsonTextReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					JSONObject obj = new JSONObject();
					while (reader.Read() && reader.TokenType != JsonToken.EndObject)
					{
						string name = (string)reader.Value;
						reader.Read();
						obj.put(name, ReadValue(reader));
					}
					return obj;
				case JsonToken.StartArray:
					JSONArray array = new JSONArray();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						array.add(ReadValue(reader));
					}
					return array;
				case JsonToken.Integer:
					if (reader.Value is long l)
					{
						return java.lang.Long.valueOf(l);
					}
					throw new ParseException("Number out of range: " + reader.Value);
				case JsonToken.Float:
					return new java.lang.Double((double)reader.Value);
				case JsonToken.Boolean:
					return java.lang.Boolean.valueOf((bool)reader.Value);
				case JsonToken.String:
					return (string)reader.Value;
				case JsonToken.Null:
					return null;
				default:
					throw new ParseException("Unexpected token " + reader.TokenType);
			}
		}
	}
}
