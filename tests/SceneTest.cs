using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one set of saved values, as a game has.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the play scene the way the example does, on a new player's saved data.
/// </summary>
public abstract class SceneTest
{
    protected PlayScene scene;
    protected UIPlayDlg dlg { get { return scene.playDlg; } }
    protected GameLogicMgr logic { get { return scene.logic; } }
    protected GameData data { get { return XcSingleton<GameInfoMgr>.Instance.gameData; } }

    protected void Load(int _mapIndex, long _gold = 0, long _seed = 0)
    {
        PlayerPrefs.DeleteAll();
        Renew<GameInfoMgr>();
        Renew<Define>();
        Renew<GameBaseMgr>();
        HttpMgr.Instance.isInit = true;
        PermisstionsMgr.Instance.isGranted = true;
        data.AddGold(_gold);
        data.AddSeed(_seed);
        GameBaseMgr.Instance.StartGame(_mapIndex);
        scene = PlayScene.Load();
        Run(0.25f);
    }

    /// <summary>Through the ready screen into play.</summary>
    protected void Play()
    {
        Run(3.0f);
        Assert.Equal(eGAME_LOGIC.play, logic.getLogicMgr.getCurStateType);
    }

    protected static void Run(float _seconds)
    {
        for (float t = 0.0f; t < _seconds; t += 0.25f)
            MonoBehaviour.RunFrame(0.25f);
    }

    protected void FindAll()
    {
        foreach (StageSlot target in logic.waveRightList)
            target.SetFind();
        Run(0.25f);
    }

    protected static string Log(System.Action _action)
    {
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        try { _action(); } finally { System.Console.SetOut(console); }
        return log.ToString();
    }

    static void Renew<T>() where T : new()
    {
        typeof(XcSingleton<T>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
