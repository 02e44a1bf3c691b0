namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Version handling a delete parameter selects; declares no named members.
    /// </summary>
    public enum DCTM_VERSION_DELETION_STRATEGY
    {
    }
}
