/// <summary>
/// Holds the settings for one file: a session string, a file path, a read-only flag, a dependency
/// flag and a visited flag. The constructor sets the first four and resets visited to false through
/// setVisited. Only readOnly and visited can be changed later, through their setters.
/// </summary>
public class CQFileCache : java.lang.Object
{
    private string cmsSession;

    private string filePath;

    private bool readOnly;

    private bool visited;

    private bool deps;

    public virtual void setVisited(bool visited)
    {
        this.visited = visited;
    }

    public CQFileCache(string cmsSession, string filePath, bool readOnly, bool deps)
    {
        this.cmsSession = cmsSession;
        this.filePath = filePath;
        this.readOnly = readOnly;
        this.deps = deps;
        setVisited(false);
    }

    public virtual bool withDeps()
    {
        return deps;
    }

    public virtual string getCmsSession()
    {
        return cmsSession;
    }

    public virtual string getFilePath()
    {
        return filePath;
    }

    public virtual bool isReadOnly()
    {
        return readOnly;
    }

    public virtual void setReadOnly(bool value)
    {
        readOnly = value;
    }

    public virtual bool isVisited()
    {
        return visited;
    }
}
