// Stand-in for the ad service: logs the popup it would show.
using UnityEngine;

public class AdMgr
{
    public static readonly AdMgr Instance = new AdMgr();
    public void OpenPopup() { Debug.Log("[ad] popup"); }
}
