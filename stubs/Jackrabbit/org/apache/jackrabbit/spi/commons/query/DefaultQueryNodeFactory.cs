// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.spi.commons.query
{
	public class DefaultQueryNodeFactory : java.lang.Object
	{
		/// <summary>The names it is built on, as handed in (not copied).</summary>
		private readonly java.util.Collection validJcrSystemNodeTypeNames;

		public DefaultQueryNodeFactory(java.util.Collection validJcrSystemNodeTypeNames)
		{
			this.validJcrSystemNodeTypeNames = validJcrSystemNodeTypeNames;
		}
	}
}
