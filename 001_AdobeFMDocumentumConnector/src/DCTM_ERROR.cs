namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Error kinds an exception carries; FAILURE is the zero value.
    /// </summary>
    public enum DCTM_ERROR
    {
        FAILURE,
        INVALID_PARAMETERS
    }
}
