/*
 * Describes one lock held on a node and gives access to a process-wide set of such tokens. The two
 * constructors differ in what they record. The first stores a modification time and leaves
 * filePath null. The second stores a filePath and sets the time to 0. Only fileModTime can change
 * after construction. Constructing a token does not add it to the static set; callers add tokens
 * through GetNodeTokenList and empty the set with ClearNodeTokenList.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using java.util;

public class CQNodeToken : Object
{
    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private string nodePath;

    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private string lockToken;

    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private string userId;

    /// <summary>
    /// This is the only field without Final, so setFileModTime can update it after the token
    /// exists.
    /// </summary>
    private long fileModTime;

    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private string filePath;

    /// <summary>
    /// One static set shared by every caller; GetNodeTokenList returns this same object, not a
    /// copy.
    /// </summary>
    [Signature("LConcurrentHashSet<LCQNodeToken;>;")]
    private static ConcurrentHashSet m_lockTokenList;

    public virtual void setFileModTime(long fileModTime)
    {
        this.fileModTime = fileModTime;
    }

    [LineNumberTable(8)]
    static CQNodeToken()
    {
        m_lockTokenList = new ConcurrentHashSet();
    }

    [LineNumberTable(new byte[] { 159, 152, 104, 103, 103, 103, 104, 103 })]
    internal CQNodeToken(string nodePath, string lockToken, string userId, long fileModTime)
        : base()
    {
        this.nodePath = nodePath;
        this.lockToken = lockToken;
        this.userId = userId;
        this.setFileModTime(fileModTime);
        // This form records a modification time and no file path, so getFilePath returns null.
        this.filePath = (string) null;
    }

    [LineNumberTable(new byte[] { 159, 160, 104, 103, 103, 103, 104, 104 })]
    internal CQNodeToken(string nodePath, string lockToken, string userId, string filePath)
        : base()
    {
        this.nodePath = nodePath;
        this.lockToken = lockToken;
        this.userId = userId;
        this.filePath = filePath;
        // This form records a file path, so getFileModTime returns 0 until the setter is called.
        this.setFileModTime(0L);
    }

    public virtual string getNodePath()
    {
        return this.nodePath;
    }

    public virtual string getLockToken()
    {
        return this.lockToken;
    }

    public virtual string getUserId()
    {
        return this.userId;
    }

    public virtual long getFileModTime()
    {
        return this.fileModTime;
    }

    public virtual string getFilePath()
    {
        return this.filePath;
    }

    [Signature("()LConcurrentHashSet<LCQNodeToken;>;")]
    public static ConcurrentHashSet GetNodeTokenList()
    {
        return CQNodeToken.m_lockTokenList;
    }

    [LineNumberTable(new byte[] { 7, 106 })]
    public static void ClearNodeTokenList()
    {
        // This empties the shared set for every holder of the reference GetNodeTokenList returned.
        CQNodeToken.m_lockTokenList.clear();
    }
}
