/// <summary>
/// Checks out one marked node: locks it for the user (unless the copy is view-only), then fetches
/// it and queues the dependents through checkoutFiles. A node that cannot be locked fails the
/// operation's status.
/// </summary>
public class CheckoutInitTask : CQTask
{
    private CQConnectorInterface outer;

    private string cmsSession;

    private string nodePath;

    private string userId;

    private bool curDirIsViewOnly;

    private bool checkoutWithDependents;

    private bool ignoreLockTokens;

    public CheckoutInitTask(CQConnectorInterface outer, string cmsSession, string nodePath, string userId, bool curDirIsViewOnly, bool checkoutWithDependents, bool ignoreLockTokens)
        : base("CheckoutInitTask")
    {
        this.outer = outer;
        this.cmsSession = cmsSession;
        this.nodePath = nodePath;
        this.userId = userId;
        this.curDirIsViewOnly = curDirIsViewOnly;
        this.checkoutWithDependents = checkoutWithDependents;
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
        string localFilePath = this.outer.CQNodeGetLocalFilePath(this.cmsSession, this.nodePath);
        if (!CQConnectorInterface.AccessNodeTryCheckout(this.outer, this.cmsSession, node, this.nodePath, this.curDirIsViewOnly, this.userId, localFilePath, this.ignoreLockTokens))
        {
            CQConnectorInterface.AccessExecutor().SetTaskStatus(false);
            return;
        }
        CQConnectorInterface.AccessCheckoutFiles(this.outer, this.cmsSession, node, this.nodePath, this.curDirIsViewOnly, this.userId, this.checkoutWithDependents, this.ignoreLockTokens, true);
    }
}
