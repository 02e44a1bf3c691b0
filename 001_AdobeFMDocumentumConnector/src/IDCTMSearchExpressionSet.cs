/*
 * A group of search expressions joined by one settable operator.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMSearchExpressionSet
    {
        DCTM_SEARCH_EXPRESSION_SET_OPERATOR Operator { get; set; }
        IDCTMSearchExpressions Expressions { get; }
    }
}
