/*
 * Collection of repository objects, adding nothing to IDCTMCollection's Add and Get.
 */
namespace Adobe.FM.Documentum.Connector
{
    public interface IDCTMObjects : IDCTMCollection
    {
    }
}
