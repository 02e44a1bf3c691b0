// Stand-in for the Java class library: java.util.Collections (the wrappers that the parts call).
namespace java.util
{
	public static partial class Collections
	{
		public static Collection unmodifiableCollection(Collection c)
		{
			return new UnmodifiableCollection(c);
		}

		public static Map synchronizedMap(Map m)
		{
			return new SynchronizedMap(m);
		}

		private sealed class UnmodifiableCollection : AbstractCollection
		{
			private readonly Collection c;

			internal UnmodifiableCollection(Collection c)
			{
				this.c = c;
			}

			public override int size()
			{
				return c.size();
			}

			public override bool contains(object o)
			{
				return c.contains(o);
			}

			public override Iterator iterator()
			{
				// Walks a copy taken here, where Java's wrapper walks the backing collection live.
				return new SnapshotIterator(c.toArray(), null);
			}

			public override bool remove(object o)
			{
				throw new java.lang.UnsupportedOperationException();
			}

			public override bool addAll(Collection other)
			{
				throw new java.lang.UnsupportedOperationException();
			}

			public override void clear()
			{
				throw new java.lang.UnsupportedOperationException();
			}
		}

		// Each call runs under the wrapper's lock; iterating a view needs the caller's own lock, as in Java.
		private sealed class SynchronizedMap : java.lang.Object, Map
		{
			private readonly Map m;

			internal SynchronizedMap(Map m)
			{
				this.m = m;
			}

			public int size() { lock (this) { return m.size(); } }

			public bool isEmpty() { lock (this) { return m.isEmpty(); } }

			public bool containsKey(object key) { lock (this) { return m.containsKey(key); } }

			public object get(object key) { lock (this) { return m.get(key); } }

			public object put(object key, object value) { lock (this) { return m.put(key, value); } }

			public object remove(object key) { lock (this) { return m.remove(key); } }

			public void clear() { lock (this) { m.clear(); } }

			/// <summary>
			/// These views come back unwrapped, so their calls skip this lock; Java wraps each view
			/// to share the map's lock.
			/// </summary>
			public Set keySet() { lock (this) { return m.keySet(); } }

			public Collection values() { lock (this) { return m.values(); } }

			public Set entrySet() { lock (this) { return m.entrySet(); } }

			public override string toString() { lock (this) { return m.ToString(); } }
		}
	}
}
