// Stand-in for the Java class library: java.sql.ResultSet, with the members part 006 calls.
namespace java.sql
{
	public partial interface ResultSet
	{
		void close();
	}
}
