/*
 * Plays the game from outside. It puts a saved game into PlayerPrefs, starts stage 1 and plays it
 * through, then starts stage 101 and plays that as the event stage, printing each value it checks.
 * Each play function builds a fresh scene through PlayScene.Load and keeps it in s_scene. Time
 * passes only when Frames runs fixed frames of FRAME seconds, so every printed value depends on
 * the frames run before it. StartGame must come before each scene load, because the round reads
 * the current map record when it starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part (loads the play scene, runs frames, takes the player's taps) for
/// a normal stage and then the event stage, printing what each screen shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each simulated frame advances the clock by a tenth of a second, so Frames(1.0f) runs ten
    /// frames.
    /// </summary>
    const float FRAME = 0.1f;
    static PlayScene s_scene;

    public static void Main()
    {
        // A saved game on the device.
        PlayerPrefs.SetString("gold", "1000");
        // Gold and seed are saved as strings because GameData.Load parses those two keys with
        // long.Parse. The skill counts are ints, and skill_time, which is left unset, loads as 0.
        // These values must be in place before GameInfoMgr is constructed, since its constructor
        // reads them.
        PlayerPrefs.SetString("seed", "300");
        PlayerPrefs.SetInt("skill_trap", 1);
        PlayerPrefs.SetInt("skill_find", 1);

        // StartGame stores stage 1's map record and loads the play scene by name; PlayNormalStage
        // then builds the scene objects that read that record.
        GameBaseMgr.Instance.StartGame(1);
        PlayNormalStage();
        GameBaseMgr.Instance.StartGame(101);
        PlayEventStage();
    }

    static void PlayNormalStage()
    {
        UIPlayDlg dlg = LoadScene();
        UIPlayTimer timer = dlg.playTimer;
        // The trap icon read here belongs to the stage's first trap record, so stage 1 needs at
        // least one entry in the select table.
        Say("time bar: star marker at x {0:0}, trap icon at x {1:0}", timer.imgStar.transform.localPosition.x, s_scene.logic.curSelectDataList[0].icon.transform.localPosition.x);
        for (int i = 0; i < dlg.missionSlotList.Length; i++)
            Say("mission slot {0}: {1} swinging, at {2:0} degrees", i, dlg.missionSlotList[i].model.name, Yaw(dlg.missionSlotList[i].model.transform.localRotation));
        Frames(1.0f);
        Say("mission slot 0 swings to {0:0} degrees", Yaw(dlg.missionSlotList[0].model.transform.localRotation));
        PlayReady(dlg);

        // Eighteen seconds is 180 frames, and play time is counted only while the round is in its
        // play state.
        Frames(18.0f);
        Say("play {0:0.0} s: time bar fill {1:0.00}, colour {2}, end marker at x {3:0}", s_scene.logic.playTime, timer.imgTime.fillAmount, timer.imgTime.color, timer.imgTimeBar.transform.localPosition.x);
        Say("ice trap: action open {0}, countdown {1}", dlg.IsIceAction(), dlg.readyCount_ice.textText.text);
        Frames(1.0f);
        Say("ice trap countdown {0}", dlg.readyCount_ice.textText.text);

        UISkillSlot[] skills = dlg.skillSlotDlg.skillSlotList;
        foreach (UISkillSlot skill in skills)
            Say("skill {0}: price {1}, charges {2}", skill.skillKind, skill.needGold.text, skill.haveCount.text);
        Click(skills[0].btnClick, "trap skill");
        Say("ice action open {0}, cooldown shown {1}", dlg.IsIceAction(), skills[0].cooltime.isShow);
        Click(skills[1].btnClick, "time skill");
        Say("play time {0:0.0} s, seed {1}, time price now {2}", s_scene.logic.playTime, XcSingleton<GameInfoMgr>.Instance.gameData.getSeed, skills[1].needGold.text);
        Click(skills[2].btnClick, "find skill");
        Say("target 0 found {0}", s_scene.logic.waveRightList[0].isFinded);
        Frames(0.5f);
        foreach (UISkillSlot skill in skills)
            Say("skill {0}: charges {1}, cooldown fill {2:0.00}", skill.skillKind, skill.haveCount.text, skill.cooltime.imgFill.fillAmount);
        Frames(2.0f);
        Say("mission slot 0 ran to x {0}, model left: {1}", dlg.missionSlotList[0].closeMovePos.x, null != dlg.missionSlotList[0].model);

        // The drag goes straight to the stage view's handler with a delta of 30 right and 12 down,
        // and one frame runs before its position is read.
        PointerEventData drag = new PointerEventData { delta = new Vector2(30.0f, -12.0f) };
        s_scene.dragObject.OnDrag(drag);
        Frames(FRAME);
        Say("stage view dragged to {0}", s_scene.dragObject.transform.localPosition);

        // Marking every target found makes isSuccess true, so the round's next Update switches to
        // result and opens the dialog that matches the stage's kind. The single frame after this
        // lets that happen.
        foreach (StageSlot target in s_scene.logic.waveRightList)
            target.SetFind();
        Say("player taps the other targets");
        Frames(FRAME);

        UIResultDlg result = dlg.resultDlg;
        Say("result panel open {0}: success {1}, stars {2}, gold reward {3}, extra character offered {4} for {5}", result.isOpen, result.success[0].activeSelf, s_scene.logic.getStar, result.textRewardGold.text, result.btnAddReceive.gameObject.activeSelf, result.textAddReceive.text);
        Click(result.btnAddReceive, "extra character");
        UIMsgBox box = s_scene.msgBoxMgr.msgBoxList[0];
        Say("message box: \"{0}\"", box.textMsg.text);
        Click(box.btnOk, "OK");
        // GetChild(0) expects the collected character to have been attached under attachRewardChar
        // by this point.
        Say("gold {0}, character collected {1}, shown under the reward: {2}", XcSingleton<GameInfoMgr>.Instance.gameData.getGold, XcSingleton<GameInfoMgr>.Instance.collectData.IsCollect(1), result.attachRewardChar.transform.GetChild(0).name);
        Frames(1.2f);
        Click(result.btnScreenShot, "screenshot");
        Frames(FRAME);
        Click(result.btnNext, "next");
        Frames(0.6f);
        Say("scene {0}, stage {1}", SceneManager.GetActiveScene().name, GameBaseMgr.Instance.getMapRecord.index);
    }

    static void PlayEventStage()
    {
        UIPlayDlg dlg = LoadScene();
        Say("event stage: star marker shown {0}", dlg.playTimer.imgStar.activeSelf);
        PlayReady(dlg);
        Frames(40.0f);
        Say("play {0:0} s: light action open {1}, countdown {2}", s_scene.logic.playTime, dlg.IsLightAction(), dlg.readyCount_light.textText.text);
        // When the stage's kind is event_stage, the same success check opens stageClearResultDlg
        // instead of resultDlg.
        foreach (StageSlot target in s_scene.logic.waveRightList)
            target.SetFind();
        Say("player taps every target");
        Frames(FRAME);

        UIStageClearResultDlg result = dlg.stageClearResultDlg;
        Say("event result open {0}: success {1}, trap reward {2}, trap charges {3}, stage progress {4}", result.isOpen, result.success[0].activeSelf, result.textTrap.text, XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_trap, XcSingleton<GameInfoMgr>.Instance.gameData.getStageIdx);
        Frames(1.2f);
        Click(result.btnScreenShot, "screenshot");
        Frames(FRAME);
        Click(result.btnRePlay, "replay");
        // The printed price is replay_event_count times need_replay_event_gold, which is 300 with
        // Define's starting values of 1 and 300.
        Say("gold {0}, scene {1}, next replay costs {2}", XcSingleton<GameInfoMgr>.Instance.gameData.getGold, SceneManager.GetActiveScene().name, XcSingleton<Define>.Instance.replay_event_count * XcSingleton<Define>.Instance.need_replay_event_gold);
    }

    /// <summary>
    /// Replaces any earlier scene with a fresh one and runs one frame, so its components have
    /// started before the caller reads them.
    /// </summary>
    static UIPlayDlg LoadScene()
    {
        s_scene = PlayScene.Load();
        Say("-- play scene, stage {0} ({1})", GameBaseMgr.Instance.getMapRecord.index, GameBaseMgr.Instance.getMapRecord.type_kind);
        Frames(FRAME);
        return s_scene.playDlg;
    }

    /// <summary>
    /// Prints which ready sprite shows, runs two seconds and prints again. It then runs one more
    /// second before printing whether the ready screen is still open and the round's state.
    /// </summary>
    static void PlayReady(UIPlayDlg _dlg)
    {
        Say("ready screen: {0}", Shown(_dlg.readyDlg.sprite));
        Frames(2.0f);
        Say("ready screen: {0}", Shown(_dlg.readyDlg.sprite));
        Frames(1.0f);
        Say("ready screen open {0}, round {1}", _dlg.readyDlg.isOpen, s_scene.logic.getLogicMgr.getCurStateType);
    }

    /// <summary>
    /// The 0.001 margin absorbs drift in the repeated float sum. For 1.0 s, t passes 0.9 and then
    /// about 1.0, which fails t &lt; 0.999, so exactly ten frames run and a stray eleventh cannot.
    /// </summary>
    public static void Frames(float _seconds)
    {
        for (float t = 0.0f; t < _seconds - 0.001f; t += FRAME)
            MonoBehaviour.RunFrame(FRAME);
    }

    /// <summary>
    /// Invoking onClick runs the button's listeners directly, without any pointer event.
    /// </summary>
    static void Click(UnityEngine.UI.Button _button, string _what)
    {
        Say("click {0}", _what);
        _button.onClick.Invoke();
    }

    /// <summary>
    /// Returns the name of the first object, in list order, whose own active flag is set, or none
    /// when every one is off.
    /// </summary>
    static string Shown(GameObject[] _list)
    {
        foreach (GameObject go in _list)
            if (go.activeSelf)
                return go.name;
        return "none";
    }

    /// <summary>
    /// For a rotation about Y alone, the quaternion is (0, sin(θ/2), 0, cos(θ/2)), so twice the
    /// atan2 of y and w gives θ. At 90 degrees, y and w are both about 0.707; atan2 gives 45, which
    /// doubles to 90. Results fall between -360 and 360.
    /// </summary>
    static float Yaw(Quaternion _rot)
    {
        return 2.0f * Mathf.Atan2(_rot.y, _rot.w) * Mathf.Rad2Deg;
    }

    static void Say(string _format, params object[] _args)
    {
        System.Console.WriteLine("> " + string.Format(_format, _args));
    }
}
