// Stand-in for the Java class library: java.util.Stack; like Java's, its operations are synchronized.
namespace java.util
{
	public partial class Stack : AbstractList
	{
		public virtual object push(object item)
		{
			lock (items)
			{
				items.Add(item);
			}
			return item;
		}

		public virtual object pop()
		{
			lock (items)
			{
				if (items.Count == 0)
				{
					throw new EmptyStackException();
				}
				return remove(items.Count - 1);
			}
		}

		public override void clear()
		{
			lock (items)
			{
				items.Clear();
			}
		}
	}
}
