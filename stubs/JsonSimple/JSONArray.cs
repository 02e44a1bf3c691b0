// Stand-in for json-simple (org.json.simple.JSONArray): a JSON array as a java.util.ArrayList.
using System.Text;

namespace org.json.simple
{
	public class JSONArray : java.util.ArrayList
	{
		public JSONArray()
		{
		}

		/// <summary>The list as JSON text.</summary>
		public virtual string toJSONString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < size(); i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				JSONValue.Write(sb, get(i));
			}
			return sb.Append(']').ToString();
		}

		public override string toString()
		{
			return toJSONString();
		}
	}
}
