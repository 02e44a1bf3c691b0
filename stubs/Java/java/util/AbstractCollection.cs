// Stand-in for the Java class library: java.util.AbstractCollection, the members of a collection
// written over iterator() and size().
namespace java.util
{
	public abstract partial class AbstractCollection : java.lang.Object, Collection
	{
		public abstract Iterator iterator();

		public abstract int size();

		public virtual bool isEmpty()
		{
			return size() == 0;
		}

		public virtual bool contains(object o)
		{
			for (Iterator it = iterator(); it.hasNext();)
			{
				if (global::System.Object.Equals(o, it.next()))
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool add(object o)
		{
			throw new java.lang.UnsupportedOperationException();
		}

		public virtual bool remove(object o)
		{
			for (Iterator it = iterator(); it.hasNext();)
			{
				if (global::System.Object.Equals(o, it.next()))
				{
					it.remove();
					return true;
				}
			}
			return false;
		}

		public virtual bool addAll(Collection c)
		{
			bool changed = false;
			foreach (object o in c)
			{
				changed |= add(o);
			}
			return changed;
		}

		public virtual void clear()
		{
			for (Iterator it = iterator(); it.hasNext();)
			{
				it.next();
				it.remove();
			}
		}

		public virtual object[] toArray()
		{
			global::System.Collections.Generic.List<object> items = new global::System.Collections.Generic.List<object>();
			foreach (object o in this)
			{
				items.Add(o);
			}
			return items.ToArray();
		}

		// Java's toArray(T[]): fills the caller's array when it is big enough (a null follows the
		// last element), else a new array of the same element type.
		public virtual object[] toArray(object[] a)
		{
			object[] items = toArray();
			if (a.Length < items.Length)
			{
				a = (object[])global::System.Array.CreateInstance(a.GetType().GetElementType(), items.Length);
			}
			// An element that does not fit the array's type throws InvalidCastException; Java
			// throws ArrayStoreException.
			global::System.Array.Copy(items, a, items.Length);
			if (a.Length > items.Length)
			{
				a[items.Length] = null;
			}
			return a;
		}

		public override string toString()
		{
			global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder("[");
			foreach (object o in this)
			{
				sb.Append(sb.Length > 1 ? ", " : "").Append(ReferenceEquals(o, this) ? "(this Collection)" : java.lang.String.valueOf(o));
			}
			return sb.Append(']').ToString();
		}

		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
		{
			for (Iterator it = iterator(); it.hasNext();)
			{
				yield return it.next();
			}
		}
	}
}
