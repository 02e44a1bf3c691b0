namespace Adobe.FM.SharePoint.Connector
{
    // Parameter and preference objects that SPUtils creates for a host to fill in.

    internal class SPSearchParam : ISPSearchParam
    {
    }

    internal class SPObjectParam : ISPObjectParam
    {
    }

    internal class SPCheckInParam : ISPCheckInParam
    {
    }

    internal class SPCheckOutParam : ISPCheckOutParam
    {
    }

    internal class SPDeleteParam : ISPDeleteParam
    {
    }

    internal class SPDownloadParam : ISPDownloadParam
    {
    }

    internal class SPRepositoryPreference : ISPRepositoryPreference
    {
    }
}
