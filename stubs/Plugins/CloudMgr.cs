// Stand-in for the sign-in and cloud service: logs the result it would report.
using UnityEngine;

public class CloudMgr
{
    public static readonly CloudMgr Instance = new CloudMgr();
    public void GameResult() { Debug.Log("[cloud] game result"); }
}
