// Stand-in for the Java class library: java.util.concurrent.ConcurrentHashMap on the locked
// AbstractMap storage, whose views iterate over a copy (so iterating while others change the map
// never fails). As in Java, null keys and values are refused with NullPointerException.
namespace java.util.concurrent
{
	public partial class ConcurrentHashMap : java.util.AbstractMap, ConcurrentMap
	{
		public ConcurrentHashMap()
		{
		}

		public override bool containsKey(object key)
		{
			return base.containsKey(key ?? throw new java.lang.NullPointerException());
		}

		public override object get(object key)
		{
			return base.get(key ?? throw new java.lang.NullPointerException());
		}

		public override object put(object key, object value)
		{
			if (key == null || value == null)
			{
				throw new java.lang.NullPointerException();
			}
			return base.put(key, value);
		}

		public override object remove(object key)
		{
			return base.remove(key ?? throw new java.lang.NullPointerException());
		}

		public virtual object putIfAbsent(object key, object value)
		{
			lock (SyncRoot)
			{
				object old = get(key);
				return old ?? put(key, value);
			}
		}
	}
}
