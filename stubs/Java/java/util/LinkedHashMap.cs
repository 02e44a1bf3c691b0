// Stand-in for the Java class library: java.util.LinkedHashMap, keeping insertion order (see
// AbstractMap for the storage).
namespace java.util
{
	public partial class LinkedHashMap : HashMap
	{
		public LinkedHashMap()
		{
		}
	}
}
