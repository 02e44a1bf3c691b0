namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// Kind of repository object a parameter is created for.
    /// </summary>
    public enum SP_OBJECT_TYPE
    {
        DOCUMENT,
        FOLDER
    }

    /// <summary>
    /// Which known attribute a list field stands for; any other field is a custom attribute.
    /// </summary>
    public enum SP_OBJECT_ATTRIBUTE
    {
        CUSTOM_ATTR,
        FMDEPENDENCY
    }

    /// <summary>
    /// The SharePoint field types a list attribute can have.
    /// </summary>
    public enum SP_LIST_FIELD_TYPE
    {
        BOOLEAN,
        CALCULATED,
        CHOICE,
        COMPUTED,
        CONTENTTYPEID,
        COUNTER,
        CURRENCY,
        DATETIME,
        FILE,
        GUID,
        INTEGER,
        LOOKUP,
        MODSTAT,
        NOTE,
        NUMBER,
        TEXT,
        USER
    }

    public enum SP_SEARCH_CONDITION
    {
        BEGINS_WITH,
        CONTAINS,
        EQUALS,
        DOES_NOT_EQUAL,
        EARLIER_THAN,
        LATER_THAN,
        GREATER_THAN,
        LESS_THAN
    }
}
