/*
 * A read-only search term: which attribute, compared by which condition, against which value.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMPropertySearchExpression
    {
        IDCTMAttribute Attribute { get; }
        IDCTMSearchCondition SearchCondition { get; }
        IDCTMExpressionValue AttributeValue { get; }
    }
}
