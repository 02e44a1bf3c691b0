/*
 * Expression value naming its date through DCTM_DATE, which can be set after creation.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMRelativeDateExpressionValue : IDCTMExpressionValue
    {
        DCTM_DATE Date { get; set; }
    }
}
