/// <summary>
/// Cancels the checkout of one node, and of its dependents when asked: unlocks it with the stored
/// token (or without one when tokens are ignored) and replaces the local copy with the server's.
/// </summary>
public class CancelCheckoutInit : CQTask
{
    private CQConnectorInterface outer;

    private string cmsSession;

    private string nodePath;

    private bool withDependents;

    private bool revertUnchangedFiles;

    private string userId;

    private java.util.List lockTokens;

    private bool ignoreLockTokens;

    public CancelCheckoutInit(CQConnectorInterface outer, string cmsSession, string nodePath, bool withDependents, bool revertUnchangedFiles, string userId, java.util.List lockTokens, bool ignoreLockTokens)
        : base("CancelCheckoutInit")
    {
        this.outer = outer;
        this.cmsSession = cmsSession;
        this.nodePath = nodePath;
        this.withDependents = withDependents;
        this.revertUnchangedFiles = revertUnchangedFiles;
        this.userId = userId;
        this.lockTokens = lockTokens;
        this.ignoreLockTokens = ignoreLockTokens;
    }

    public override void RunInternal()
    {
        CQNode node = new CQNode(this.cmsSession, null, this.nodePath, this.userId);
        if (!node.exists())
        {
            CQConnectorInterface.AddToMissingFile(this.nodePath);
            return;
        }
        // allNodeCancelCheckout takes the user ID where it builds nodes and tokens, follows
        // dependents when locked is set, and keeps changed local files when deleted is set.
        if (!CQConnectorInterface.AccessAllNodeCancelCheckout(this.outer, this.cmsSession, node, this.nodePath, this.userId, this.withDependents, this.revertUnchangedFiles, this.lockTokens, this.ignoreLockTokens))
        {
            CQConnectorInterface.AccessExecutor().SetTaskStatus(false);
        }
    }
}
