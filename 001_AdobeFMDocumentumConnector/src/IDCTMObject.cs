/*
 * Marker type for a repository object; it declares no members.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMObject
    {
    }
}
