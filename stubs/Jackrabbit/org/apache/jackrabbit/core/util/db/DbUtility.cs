// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.core.util.db
{
	public static class DbUtility
	{
		/// <summary>Closes the result set, if there is one.</summary>
		public static void close(java.sql.ResultSet resultSet)
		{
			if (resultSet != null)
			{
				resultSet.close();
			}
		}
	}
}
