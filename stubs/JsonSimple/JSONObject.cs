// Stand-in for json-simple (org.json.simple.JSONObject): a JSON object as a java.util.HashMap.
using System.Text;

namespace org.json.simple
{
	public class JSONObject : java.util.HashMap
	{
		public JSONObject()
		{
		}

		/// <summary>The map as JSON text.</summary>
		public virtual string toJSONString()
		{
			StringBuilder sb = new StringBuilder("{");
			java.util.Iterator entries = entrySet().iterator();
			while (entries.hasNext())
			{
				java.util.Map.Entry entry = (java.util.Map.Entry)entries.next();
				if (sb.Length > 1)
				{
					sb.Append(',');
				}
				JSONValue.Write(sb, entry.getKey() == null ? "null" : entry.getKey().ToString());
				sb.Append(':');
				JSONValue.Write(sb, entry.getValue());
			}
			return sb.Append('}').ToString();
		}

		public override string toString()
		{
			return toJSONString();
		}
	}
}
