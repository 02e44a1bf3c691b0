namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Delete options: how versions and virtual documents are treated, both readable and writable.
    /// </summary>
    public interface IDCTMDeleteParam
    {
        DCTM_VERSION_DELETION_STRATEGY Version_Deletion_Strategy { get; set; }
        DCTM_VIRTUAL_DOCUMENT_DELETION_STRATEGY Virtual_Document_Deletion_Strategy { get; set; }
    }
}
