// Stand-in for the Java class library: java.util.AbstractMap, here holding its entries for the
// map classes built on it: a Dictionary<object, ...> keyed by the Java equals/hashCode, in
// insertion order, locked for each operation; iterators and views walk a copy of the entries and
// remove through the map.
using System.Collections.Generic;

namespace java.util
{
	public abstract partial class AbstractMap : java.lang.Object, Map
	{
		private static readonly object NullKey = new object();
		private readonly Dictionary<object, LinkedListNode<SimpleEntry>> index = new Dictionary<object, LinkedListNode<SimpleEntry>>();
		private readonly LinkedList<SimpleEntry> order = new LinkedList<SimpleEntry>();

		internal object SyncRoot => index;

		public virtual int size()
		{
			lock (index)
			{
				return index.Count;
			}
		}

		public virtual bool isEmpty()
		{
			return size() == 0;
		}

		public virtual bool containsKey(object key)
		{
			lock (index)
			{
				return index.ContainsKey(key ?? NullKey);
			}
		}

		public virtual object get(object key)
		{
			lock (index)
			{
				return index.TryGetValue(key ?? NullKey, out LinkedListNode<SimpleEntry> node) ? node.Value.getValue() : null;
			}
		}

		// A key already present keeps its place in the order.
		public virtual object put(object key, object value)
		{
			lock (index)
			{
				if (index.TryGetValue(key ?? NullKey, out LinkedListNode<SimpleEntry> node))
				{
					return node.Value.setValue(value);
				}
				index.Add(key ?? NullKey, order.AddLast(new SimpleEntry(key, value)));
				return null;
			}
		}

		public virtual object remove(object key)
		{
			lock (index)
			{
				if (!index.TryGetValue(key ?? NullKey, out LinkedListNode<SimpleEntry> node))
				{
					return null;
				}
				index.Remove(key ?? NullKey);
				order.Remove(node);
				return node.Value.getValue();
			}
		}

		public virtual void clear()
		{
			lock (index)
			{
				index.Clear();
				order.Clear();
			}
		}

		private SimpleEntry[] Entries()
		{
			lock (index)
			{
				SimpleEntry[] entries = new SimpleEntry[order.Count];
				order.CopyTo(entries, 0);
				return entries;
			}
		}

		public virtual Set keySet()
		{
			return new View(this, () => global::System.Array.ConvertAll(Entries(), e => e.getKey()), k => remove(k));
		}

		public virtual Collection values()
		{
			// Values cannot be removed through this view or its iterator, though Java's HashMap
			// allows it.
			return new View(this, () => global::System.Array.ConvertAll(Entries(), e => e.getValue()), null);
		}

		public virtual Set entrySet()
		{
			return new View(this, () => global::System.Array.ConvertAll(Entries(), e => (object)e), e => remove(((Map.Entry)e).getKey()));
		}

		public override string toString()
		{
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder("{");
			foreach (SimpleEntry e in Entries())
			{
				// Java prints a key or value that is the map itself as (this Map); this stub does
				// not.
				sb.Append(sb.Length > 1 ? ", " : "").Append(e.toString());
			}
			return sb.Append('}').ToString();
		}

		private sealed class View : AbstractSet
		{
			private readonly AbstractMap map;
			private readonly global::System.Func<object[]> items;
			private readonly global::System.Action<object> remover;

			internal View(AbstractMap map, global::System.Func<object[]> items, global::System.Action<object> remover)
			{
				this.map = map;
				this.items = items;
				this.remover = remover;
			}

			public override int size()
			{
				return map.size();
			}

			public override object[] toArray()
			{
				return items();
			}

			/// <summary>
			/// Unlike Java's HashMap views, changing the map while iterating never throws
			/// ConcurrentModificationException.
			/// </summary>
			public override Iterator iterator()
			{
				return new SnapshotIterator(items(), remover);
			}

			public override void clear()
			{
				map.clear();
			}
		}

		public partial class SimpleEntry : java.lang.Object, Map.Entry
		{
			private readonly object key;
			private object value;

			public SimpleEntry(object key, object value)
			{
				this.key = key;
				this.value = value;
			}

			public virtual object getKey()
			{
				return key;
			}

			public virtual object getValue()
			{
				return value;
			}

			public virtual object setValue(object value)
			{
				object old = this.value;
				this.value = value;
				return old;
			}

			public override bool equals(object obj)
			{
				return obj is Map.Entry e && global::System.Object.Equals(key, e.getKey()) && global::System.Object.Equals(value, e.getValue());
			}

			public override int hashCode()
			{
				return (key == null ? 0 : key.GetHashCode()) ^ (value == null ? 0 : value.GetHashCode());
			}

			public override string toString()
			{
				return java.lang.String.valueOf(key) + "=" + java.lang.String.valueOf(value);
			}
		}
	}
}
