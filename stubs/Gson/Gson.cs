// Stand-in for Gson (com.google.gson.Gson): fromJson with a type token, reading the JSON with
// Newtonsoft.Json and building the Java values the type names.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.google.gson
{
	public sealed class Gson : java.lang.Object
	{
		public Gson()
		{
		}

		/// <summary>
		/// The JSON as a value of the given type: lists as java.util.ArrayList, maps as
		/// java.util.LinkedHashMap, java.lang.Long/Integer/Double/Boolean and string as named, and for
		/// java.lang.Object the natural form (numbers as Double). Empty text or "null" gives null.
		/// Text that is not JSON, or does not fit the type, throws JsonSyntaxException.
		/// </summary>
		public object fromJson(string json, java.lang.reflect.Type typeOfT)
		{
			if (json == null || json.Trim().Length == 0)
			{
				return null;
			}
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new global::System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
				{
					return Convert(JToken.ReadFrom(reader), (reflect.TypeToken.GenericType)typeOfT);
				}
			}
			catch (global::System.Exception ex) when (ex is JsonException || ex is global::System.FormatException || ex is global::System.InvalidCastException || ex is global::System.OverflowException)
			{
				throw new JsonSyntaxException(ex.Message);
			}
		}

		private static object Convert(JToken token, reflect.TypeToken.GenericType type)
		{
			if (token.Type == JTokenType.Null)
			{
				return null;
			}
			switch (type.name)
			{
				case "java.util.List":
				case "java.util.ArrayList":
				case "java.util.Collection":
					java.util.ArrayList list = new java.util.ArrayList();
					foreach (JToken item in (JArray)token)
					{
						list.add(Convert(item, type.Arg(0)));
					}
					return list;
				case "java.util.Map":
				case "java.util.HashMap":
				case "java.util.LinkedHashMap":
					java.util.LinkedHashMap map = new java.util.LinkedHashMap();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						map.put(property.Name, Convert(property.Value, type.Arg(1)));
					}
					return map;
				case "java.lang.String":
					return ((JValue)token).ToObject<string>();
				case "java.lang.Long":
					return java.lang.Long.valueOf(((JValue)token).ToObject<long>());
				case "java.lang.Integer":
					return java.lang.Integer.valueOf(((JValue)token).ToObject<int>());
				case "java.lang.Double":
					return new java.lang.Double(((JValue)token).ToObject<double>());
				case "java.lang.Boolean":
					return java.lang.Boolean.valueOf(((JValue)token).ToObject<bool>());
				case "java.lang.Object":
					switch (token.Type)
					{
						case JTokenType.Array:
							return Convert(token, new reflect.TypeToken.GenericType("java.util.List"));
						case JTokenType.Object:
							return Convert(token, new reflect.TypeToken.GenericType("java.util.Map"));
						case JTokenType.Integer:
						case JTokenType.Float:
							return Convert(token, new reflect.TypeToken.GenericType("java.lang.Double"));
						case JTokenType.Boolean:
							return Convert(token, new reflect.TypeToken.GenericType("java.lang.Boolean"));
						default:
							return Convert(token, new reflect.TypeToken.GenericType("java.lang.String"));
					}
				default:
					throw new java.lang.UnsupportedOperationException("The Gson stand-in does not build " + type);
			}
		}
	}

	public class JsonSyntaxException : java.lang.RuntimeException
	{
		public JsonSyntaxException(string msg) : base(msg)
		{
		}
	}
}
