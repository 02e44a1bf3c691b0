/*
 * Repository preferences a caller can read and write: DFS SDK path and locale.
 */
using System;

namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMRepositoryPreference
    {
        String DFSSDKPath { get; set; }
        DCTM_LOCALE Locale { get; set; }
    }
}
