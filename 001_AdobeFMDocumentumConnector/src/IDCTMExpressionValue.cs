/*
 * Base type of search values, extended by range and relative-date values.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMExpressionValue
    {
    }
}
