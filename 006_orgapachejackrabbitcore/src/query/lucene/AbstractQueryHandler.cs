namespace org.apache.jackrabbit.core.query.lucene
{
	/// <summary>
	/// Base of the query handlers. SearchIndex is the one shipped here and uses nothing of it yet.
	/// </summary>
	public abstract class AbstractQueryHandler : java.lang.Object
	{
	}
}
