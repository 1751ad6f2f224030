// Stand-in for the analytics service: logs the events it would send.
using UnityEngine;

public class AnalyticsMgr
{
    public static readonly AnalyticsMgr Instance = new AnalyticsMgr();
    public void GameResult(int _stage, bool _success, int _star) { Debug.Log(string.Format("[analytics] stage {0} success {1} star {2}", _stage, _success, _star)); }
    public void GameEventResult(int _stage, bool _success, int _replay) { Debug.Log(string.Format("[analytics] event stage {0} success {1} replay {2}", _stage, _success, _replay)); }
}
