namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// How a search set joins its expressions; AND is the only choice.
    /// </summary>
    public enum DCTM_SEARCH_EXPRESSION_SET_OPERATOR
    {
        AND
    }
}
