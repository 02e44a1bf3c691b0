// Stand-in for the Java class library: java.util.LinkedList, used as a list and a queue.
namespace java.util
{
	public partial class LinkedList : AbstractList
	{
		public LinkedList()
		{
		}

		// Queue's remove(): takes the head, failing when the list is empty.
		public virtual object remove()
		{
			if (items.Count == 0)
			{
				throw new NoSuchElementException();
			}
			return remove(0);
		}
	}
}
