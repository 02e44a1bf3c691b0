// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
// A name is a namespace URI and a local name, written in the expanded form {uri}localName.
namespace org.apache.jackrabbit.spi.commons.name
{
	internal sealed class NameImpl : java.lang.Object, Name
	{
		private readonly string namespaceURI;
		private readonly string localName;

		internal NameImpl(string namespaceURI, string localName)
		{
			this.namespaceURI = namespaceURI;
			this.localName = localName;
		}

		public override string toString()
		{
			return "{" + namespaceURI + "}" + localName;
		}

		public override bool equals(object obj)
		{
			return obj is NameImpl other && other.namespaceURI == namespaceURI && other.localName == localName;
		}

		public override int hashCode()
		{
			return toString().GetHashCode();
		}
	}
}
