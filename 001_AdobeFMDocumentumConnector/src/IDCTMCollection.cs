/*
 * Position-based collection contract: objects are added, then read back by index.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMCollection
    {
        void Add(Object objDCTMObject);
        Object Get(int nIndex);
    }
}
