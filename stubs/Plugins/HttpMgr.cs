// Stand-in for the game's server: keeps the game data it is sent and answers at once.
using UnityEngine;

public class HttpMgr
{
    public static readonly HttpMgr Instance = new HttpMgr();
    public bool isInit = true;
    /// <summary>What the stand-in server holds: the last request it was sent.</summary>
    public string serverData;

    /// <summary>The request that carries the player's game data.</summary>
    public string saveGameData
    {
        get
        {
            GameData data = XcSingleton<GameInfoMgr>.Instance.gameData;
            return string.Format("gold={0};seed={1};trap={2};time={3};find={4};stage={5}", data.getGold, data.getSeed, data.getSkill_trap, data.getSkill_time, data.getSkill_find, data.getStageIdx);
        }
    }

    public void SendHttp(string _request)
    {
        serverData = _request;
        Debug.Log("[server] saved " + _request);
        MonoSingletonBase<UIMsgBoxMgr>.instance.CloseLoading();
    }
}
