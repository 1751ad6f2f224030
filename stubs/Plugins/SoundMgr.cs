// Stand-in for the device's audio: logs what it would play or stop.
using UnityEngine;

public class SoundMgr
{
    public static readonly SoundMgr Instance = new SoundMgr();
    public void PlayEffectSound(string _path) { Debug.Log("[sound] play " + _path); }
    public void PlayBtnSound() { Debug.Log("[sound] button"); }
    public void CloseBgm() { Debug.Log("[sound] bgm stopped"); }
}
