/// <summary>
/// Fetches one node's content into a local file and sets the file read-only or writable. A failed
/// download is listed as missing.
/// </summary>
public class CQDownloadTask : CQTask
{
    private string cmsSession;

    private string nodePath;

    private string localFilePath;

    private bool isReadOnly;

    public CQDownloadTask(string cmsSession, string nodePath, string localFilePath, bool isReadOnly)
        : base("CQDownloadTask")
    {
        this.cmsSession = cmsSession;
        this.nodePath = nodePath;
        this.localFilePath = localFilePath;
        this.isReadOnly = isReadOnly;
    }

    public override void RunInternal()
    {
        java.io.File file = new java.io.File(this.localFilePath);
        // A read-only copy from an earlier run must be writable to be replaced.
        if (file.exists())
        {
            file.setWritable(true);
        }
        if (!MyHttpClient.GetNodeContent(this.cmsSession, this.nodePath, this.localFilePath))
        {
            CQConnectorInterface.AddToMissingFile(this.nodePath);
            return;
        }
        file.setWritable(!this.isReadOnly);
    }
}
