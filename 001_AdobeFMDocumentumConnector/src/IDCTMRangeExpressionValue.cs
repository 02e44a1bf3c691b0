/*
 * Expression value bounding an attribute between From and To, both kept as strings.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMRangeExpressionValue : IDCTMExpressionValue
    {
        String From { get; }
        String To { get; }
    }
}
