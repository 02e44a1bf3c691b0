/*
 * Date values a relative-date search expression carries; no named members.
 */
namespace Adobe.FM.Documentum.Connector
{
    public enum DCTM_DATE
    {
    }
}
