// Stand-in for the Java class library: java.util.HashSet, backed by a HashMap as in Java.
namespace java.util
{
	public partial class HashSet : AbstractSet
	{
		private readonly HashMap map = new HashMap();

		public HashSet()
		{
		}

		public HashSet(Collection c)
		{
			addAll(c);
		}

		public override int size()
		{
			return map.size();
		}

		public override bool contains(object o)
		{
			return map.containsKey(o);
		}

		public override bool add(object o)
		{
			lock (map.SyncRoot)
			{
				return !map.containsKey(o) && map.put(o, java.lang.Boolean.TRUE) == null;
			}
		}

		public override bool remove(object o)
		{
			lock (map.SyncRoot)
			{
				return map.containsKey(o) && map.remove(o) != null;
			}
		}

		public override void clear()
		{
			map.clear();
		}

		public override Iterator iterator()
		{
			// Walks a copy of the keys, so it never fails fast as Java's does.
			return map.keySet().iterator();
		}
	}
}
