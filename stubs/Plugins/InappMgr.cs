// Stand-in for the store's billing: the player has not paid to remove ads.
public class InappMgr
{
    public static readonly InappMgr Instance = new InappMgr();
    public bool IsAdsHave() { return false; }
}
