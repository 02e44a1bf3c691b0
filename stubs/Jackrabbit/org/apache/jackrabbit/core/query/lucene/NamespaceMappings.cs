// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.core.query.lucene
{
	public interface NamespaceMappings
	{
	}
}
