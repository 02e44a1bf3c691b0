// Stand-in for the Java class library: java.util.AbstractList, here holding its elements in a
// List<object> for the list classes built on it.
namespace java.util
{
	public abstract partial class AbstractList : AbstractCollection, List
	{
		internal readonly global::System.Collections.Generic.List<object> items = new global::System.Collections.Generic.List<object>();

		public override int size()
		{
			return items.Count;
		}

		public virtual object get(int index)
		{
			CheckIndex(index, items.Count);
			return items[index];
		}

		/// <summary>
		/// set, add and remove(int) throw UnsupportedOperationException in Java's AbstractList;
		/// here they change the stored list.
		/// </summary>
		public virtual object set(int index, object element)
		{
			CheckIndex(index, items.Count);
			object old = items[index];
			items[index] = element;
			return old;
		}

		public override bool add(object o)
		{
			items.Add(o);
			return true;
		}

		public virtual object remove(int index)
		{
			CheckIndex(index, items.Count);
			object old = items[index];
			items.RemoveAt(index);
			return old;
		}

		public override bool remove(object o)
		{
			int i = items.FindIndex(x => global::System.Object.Equals(o, x));
			if (i < 0)
			{
				return false;
			}
			items.RemoveAt(i);
			return true;
		}

		public override bool contains(object o)
		{
			return items.Exists(x => global::System.Object.Equals(o, x));
		}

		public override void clear()
		{
			items.Clear();
		}

		public override object[] toArray()
		{
			return items.ToArray();
		}

		public override Iterator iterator()
		{
			return new Itr(this);
		}

		internal static void CheckIndex(int index, int size)
		{
			if (index < 0 || index >= size)
			{
				throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + size);
			}
		}

		/// <summary>
		/// Has no check for changes made outside it, so it never throws
		/// ConcurrentModificationException as Java's list iterator does.
		/// </summary>
		private sealed class Itr : Iterator
		{
			private readonly AbstractList list;
			private int cursor;
			private int last = -1;

			internal Itr(AbstractList list)
			{
				this.list = list;
			}

			public bool hasNext()
			{
				return cursor < list.items.Count;
			}

			public object next()
			{
				if (cursor >= list.items.Count)
				{
					throw new NoSuchElementException();
				}
				last = cursor++;
				return list.items[last];
			}

			public void remove()
			{
				if (last < 0)
				{
					throw new java.lang.IllegalStateException();
				}
				list.items.RemoveAt(last);
				cursor = last;
				last = -1;
			}
		}
	}
}
