namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Virtual-document handling a delete parameter selects; declares no named members.
    /// </summary>
    public enum DCTM_VIRTUAL_DOCUMENT_DELETION_STRATEGY
    {
    }
}
