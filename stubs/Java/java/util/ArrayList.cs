// Stand-in for the Java class library: java.util.ArrayList.
namespace java.util
{
	public partial class ArrayList : AbstractList
	{
		public ArrayList()
		{
		}

		public ArrayList(int initialCapacity)
		{
			items.Capacity = initialCapacity;
		}

		public ArrayList(Collection c)
		{
			items.AddRange(c.toArray());
		}
	}
}
