// Stand-in for the device's permission prompt: granted unless a test denies it.
public class PermisstionsMgr
{
    public static readonly PermisstionsMgr Instance = new PermisstionsMgr();
    public bool isGranted = true;
    public bool CheckPermission() { return isGranted; }
}
