// Part of the Java class library stand-in (not a Java type): an iterator over a copy of a
// collection's elements, removing through the collection; with no remover it refuses to remove.
namespace java.util
{
	internal sealed class SnapshotIterator : Iterator
	{
		private readonly object[] items;
		private readonly global::System.Action<object> remover;
		private int position;

		internal SnapshotIterator(object[] items, global::System.Action<object> remover)
		{
			this.items = items;
			this.remover = remover;
		}

		public bool hasNext()
		{
			return position < items.Length;
		}

		public object next()
		{
			if (position >= items.Length)
			{
				throw new NoSuchElementException();
			}
			return items[position++];
		}

		public void remove()
		{
			if (remover == null)
			{
				throw new java.lang.UnsupportedOperationException();
			}
			if (position == 0)
			{
				throw new java.lang.IllegalStateException();
			}
			remover(items[position - 1]);
		}
	}
}
