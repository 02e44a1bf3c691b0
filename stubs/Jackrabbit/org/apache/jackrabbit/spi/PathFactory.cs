// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.spi
{
	public interface PathFactory
	{
		Path create(Name name);

		Path create(Path parent, Name name, bool normalize);
	}
}
