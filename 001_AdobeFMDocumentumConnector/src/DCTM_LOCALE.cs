namespace Adobe.FM.Documentum.Connector
{
    /// <summary>
    /// Locales a repository preference can select; EN is the default.
    /// </summary>
    public enum DCTM_LOCALE
    {
        EN,
        JP,
        FR,
        DE
    }
}
