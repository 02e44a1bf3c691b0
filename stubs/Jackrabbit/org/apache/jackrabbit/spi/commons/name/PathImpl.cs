// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
// A path is its sequence of name elements, written joined by "/".
using System.Linq;

namespace org.apache.jackrabbit.spi.commons.name
{
	internal sealed class PathImpl : java.lang.Object, Path
	{
		internal readonly Name[] elements;

		internal PathImpl(Name[] elements)
		{
			this.elements = elements;
		}

		public override string toString()
		{
			return string.Join("/", elements.Select(e => e.ToString()));
		}

		public override bool equals(object obj)
		{
			return obj is PathImpl other && other.elements.SequenceEqual(elements);
		}

		public override int hashCode()
		{
			return toString().GetHashCode();
		}
	}
}
