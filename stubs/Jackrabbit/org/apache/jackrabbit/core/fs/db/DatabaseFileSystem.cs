// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.core.fs.db
{
	public class DatabaseFileSystem : java.lang.Object
	{
	}
}
