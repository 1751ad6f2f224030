/*
 * Builds the play scene's whole object tree in code under one root and wires each created
 * component into the fields of the dialog, timer, skill, mission, result, message box, stage and
 * round components that hold it. Load first destroys the previous root, so only one play tree
 * exists at a time. The new root stays inactive while it is filled and is switched on at the end,
 * after every field is set. Small helpers create, parent, number and animate each object.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// The engine's part: the play scene's objects with the fields the scene sets, as the engine loads
/// it (every field set first, then Awake). Art is blank placeholders.
/// </summary>
public class PlayScene
{
    /// <summary>
    /// The current scene's root, kept across calls so the next Load can destroy the whole earlier
    /// tree through it.
    /// </summary>
    static GameObject s_root;
    public UIPlayDlg playDlg;
    public UIMsgBoxMgr msgBoxMgr;
    public GameLogicMgr logic;
    public uDragObject dragObject;

    /// <summary>
    /// Unloads the scene loaded before, then loads the play scene.
    /// </summary>
    public static PlayScene Load()
    {
        // Destroying the last root takes its entire hierarchy with it before a fresh tree is
        // built.
        Object.Destroy(s_root);
        // The root is created inactive, so nothing beneath it is live until every field below has
        // been assigned.
        s_root = Obj("play", null, false);
        Transform root = s_root.transform;
        PlayScene scene = new PlayScene();

        // The chained assignment stores the dialog in the scene and keeps a local for the wiring
        // that follows.
        UIPlayDlg dlg = scene.playDlg = Add<UIPlayDlg>("UIPlayDlg", root);
        Transform ui = dlg.transform;

        UIPlayTimer timer = dlg.playTimer = Add<UIPlayTimer>("timer", ui);
        timer.imgTime = Add<Image>("imgTime", timer.transform);
        ((RectTransform)timer.imgTime.transform).sizeDelta = new Vector2(400.0f, 30.0f);
        timer.imgTime.color = new Color(0.3f, 0.8f, 0.2f);
        timer.imgTimeBar = Add<Image>("imgTimeBar", timer.transform);
        // The star marker's animation gets two clips, and heart_reset becomes its default because
        // Ani makes the first clip the default.
        timer.starAni = Ani("imgStar", timer.transform, "heart_reset", "heart_fail");
        timer.imgStar = timer.starAni.gameObject;
        timer.barAni = Ani("bar", timer.transform, "scale02");
        // The trap icons sit under an inactive holder, so each icon is itself active yet none
        // shows while the holder is off. Objs names them with a 1-based suffix, icon_ice_1 to
        // icon_ice_3.
        Transform prefabs = Obj("prefabs", root, false).transform;
        timer.imgTrap_ice = Objs("icon_ice", prefabs, 3);
        timer.imgTrap_light = Objs("icon_light", prefabs, 3);
        timer.imgTrap_poison = Objs("icon_poison", prefabs, 3);

        dlg.skillSlotDlg = Add<UISkillSlotDlg>("skills", ui);
        dlg.skillSlotDlg.skillSlotList = new UISkillSlot[3];
        // There is one slot per eSKILL_KIND value from 0 to 2. Casting i to the enum names each
        // slot by its kind, such as skill_trap, and sets the kind the slot reports.
        for (int i = 0; i < 3; i++)
        {
            UISkillSlot slot = dlg.skillSlotDlg.skillSlotList[i] = Add<UISkillSlot>("skill_" + (eSKILL_KIND)i, dlg.skillSlotDlg.transform);
            slot.skillKind = (eSKILL_KIND)i;
            slot.btnClick = Add<Button>("btn", slot.transform);
            slot.needGold = Add<Text>("needGold", slot.transform);
            slot.haveCount = Add<Text>("haveCount", slot.transform);
            slot.useEffect = Obj("effect", slot.transform);
            slot.cooltime = Add<UICoolTime>("cooltime", slot.transform);
            slot.cooltime.imgFill = Add<Image>("fill", slot.cooltime.transform);
        }

        dlg.readyCount_ice = Count("readyCount_ice", ui);
        dlg.readyCount_light = Count("readyCount_light", ui);
        dlg.readyCount_poison = Count("readyCount_poison", ui);
        dlg.readyCount_heart = Count("readyCount_heart", ui);
        // These action panels, the warning, the curtain and the in-app dialog all start hidden.
        dlg.iceAction = Obj("iceAction", ui, false);
        dlg.lightAction = Obj("lightAction", ui, false);
        dlg.poisonAction = Obj("poisonAction", ui, false);
        dlg.timeOverWaring = Obj("timeOverWaring", ui, false);
        dlg.curtain = Obj("curtain", ui, false);
        dlg.inappDlg = Add<UIInappDlg>("inapp", ui, false);

        dlg.readyDlg = Add<UIReadyDlg>("ready", ui, false);
        // The order matters to code that looks for the first active sprite: ready comes before go.
        dlg.readyDlg.sprite = new GameObject[] { Obj("ready", dlg.readyDlg.transform), Obj("go", dlg.readyDlg.transform) };

        dlg.missionSlotList = new UIPlayMisstionSlot[3];
        for (int i = 0; i < 3; i++)
        {
            // Slot i sits at x = 2i, and its close position is 3 further right, so slot 2 sits at
            // 4 and moves toward 7.
            UIPlayMisstionSlot mission = dlg.missionSlotList[i] = Add<UIPlayMisstionSlot>("mission_" + i, ui);
            mission.transform.localPosition = new Vector3(2.0f * i, 0.0f, 0.0f);
            mission.btnClick = Add<Button>("btn", mission.transform);
            mission.imgFind = Obj("imgFind", mission.transform, false);
            mission.closeMovePos = new Vector3(2.0f * i + 3.0f, 0.0f, 0.0f);
        }

        UIResultDlg result = dlg.resultDlg = Add<UIResultDlg>("result", ui, false);
        Transform rt = result.transform;
        result.success = new GameObject[] { Obj("success", rt) };
        result.failed = new GameObject[] { Obj("failed", rt) };
        // The three result stars, star_1 to star_3, hang under one parent object.
        result.startParent = Obj("stars", rt);
        result.imgStar = Objs("star", result.startParent.transform, 3);
        result.imgTryAgain = Obj("tryAgain", rt);
        result.star3Effect = Obj("star3Effect", rt);
        result.btnMain = Add<Button>("btnMain", rt);
        result.btnRoom = Add<Button>("btnRoom", rt);
        result.btnNext = Add<Button>("btnNext", rt);
        result.btnReplay_success = Add<Button>("btnReplay_success", rt);
        result.btnReplay_Failed = Add<Button>("btnReplay_Failed", rt);
        result.btnScreenShot = Add<Button>("btnScreenShot", rt);
        result.btnAddReceive = Add<Button>("btnAddReceive", rt);
        result.textAddReceive = Add<Text>("textAddReceive", rt);
        result.imgRewardChar = Obj("imgRewardChar", rt);
        result.attachRewardChar = Obj("attachRewardChar", rt);
        result.textRewardGold = Add<Text>("textRewardGold", rt);
        result.imgRewardGold = Obj("imgRewardGold", rt);
        result.textRewardCash = Add<Text>("textRewardCash", rt);
        result.imgRewardCash = Obj("imgRewardCash", rt);
        result.anipanel = Ani("panel", rt, "in", "out");
        // The rank component's three images, rank_1 to rank_3, are created as its own children
        // inside the result panel.
        UIShowRankScore rank = Add<UIShowRankScore>("rank", rt);
        rank.img = Objs("rank", rank.transform, 3);

        UIStageClearResultDlg clear = dlg.stageClearResultDlg = Add<UIStageClearResultDlg>("eventResult", ui, false);
        Transform ct = clear.transform;
        clear.success = new GameObject[] { Obj("success", ct) };
        clear.failed = new GameObject[] { Obj("failed", ct) };
        clear.btnMain = Add<Button>("btnMain", ct);
        clear.btnRoom = Add<Button>("btnRoom", ct);
        clear.btnRePlay = Add<Button>("btnRePlay", ct);
        clear.btnScreenShot = Add<Button>("btnScreenShot", ct);
        clear.imgRewardChar = Obj("imgRewardChar", ct);
        clear.attachRewardChar = Obj("attachRewardChar", ct);
        clear.textRewardGold = Add<Text>("textRewardGold", ct);
        clear.imgRewardGold = Obj("imgRewardGold", ct);
        clear.textRewardCash = Add<Text>("textRewardCash", ct);
        clear.imgRewardCash = Obj("imgRewardCash", ct);
        clear.textTrap = Add<Text>("textTrap", ct);
        clear.textFind = Add<Text>("textFind", ct);
        clear.textTime = Add<Text>("textTime", ct);

        UIMsgBoxMgr boxMgr = scene.msgBoxMgr = Add<UIMsgBoxMgr>("UIMsgBoxMgr", root);
        boxMgr.loading = Obj("loading", boxMgr.transform, false);
        // The manager holds a single message box, created hidden, as the only entry of its list.
        UIMsgBox box = Add<UIMsgBox>("msgBox", boxMgr.transform, false);
        box.textTitle = Add<Text>("title", box.transform);
        box.textMsg = Add<Text>("msg", box.transform);
        box.btnOk = Add<Button>("btnOk", box.transform);
        box.btnCancel = Add<Button>("btnCancel", box.transform);
        boxMgr.msgBoxList = new UIMsgBox[] { box };

        scene.dragObject = Add<uDragObject>("stageView", root);

        // Three targets are built, each with a model animation whose default clip is idle01.
        Transform stage = Obj("stage", root).transform;
        StageSlot[] targets = new StageSlot[3];
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i] = Add<StageSlot>("target_" + i, stage);
            targets[i].ani = Ani("model", targets[i].transform, "idle01", "run01_01");
        }

        // The round's manager comes last, so the play screen's Start runs before the round starts.
        scene.logic = Add<GameLogicMgr>("GameLogicMgr", root);
        // GameLogicMgr's Start copies this array into waveRightList, so every slot built here must
        // be found for the round to succeed.
        scene.logic.stageSlotList = targets;
        scene.logic.playCamera = Add<Camera>("camera", root);

        // Activating the root last makes the whole tree live at once, with all fields already
        // filled.
        s_root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Every object gets a RectTransform, which the casts in Load rely on. _active sets only the
    /// object's own flag, so a child of an inactive parent still stays hidden.
    /// </summary>
    static GameObject Obj(string _name, Transform _parent, bool _active = true)
    {
        GameObject go = new GameObject(_name, typeof(RectTransform));
        go.transform.SetParent(_parent);
        go.SetActive(_active);
        return go;
    }

    /// <summary>
    /// Names run from _name_1 to _name_ followed by _count. All copies are active and share the
    /// same parent, and a count of 0 gives an empty array.
    /// </summary>
    static GameObject[] Objs(string _name, Transform _parent, int _count)
    {
        GameObject[] list = new GameObject[_count];
        for (int i = 0; i < _count; i++)
            list[i] = Obj(_name + "_" + (i + 1), _parent);
        return list;
    }

    /// <summary>
    /// The object is created with the requested active flag before the component is added.
    /// </summary>
    static T Add<T>(string _name, Transform _parent, bool _active = true) where T : Component
    {
        return Obj(_name, _parent, _active).AddComponent<T>();
    }

    // Blank clips of half a second; the first is the default clip.
    static Animation Ani(string _name, Transform _parent, params string[] _clips)
    {
        Animation ani = Add<Animation>(_name, _parent);
        foreach (string clip in _clips)
            ani.AddClip(new AnimationClip { length = 0.5f }, clip);
        // At least one clip name is needed; with none, _clips[0] throws IndexOutOfRangeException.
        ani.clip = ani.GetClip(_clips[0]);
        return ani;
    }

    static UIReadyCount Count(string _name, Transform _parent)
    {
        // A countdown starts hidden and holds a scaleheart animation and a child text named text.
        UIReadyCount count = Add<UIReadyCount>(_name, _parent, false);
        count.ani = Ani("ani", count.transform, "scaleheart");
        count.textText = Add<Text>("text", count.transform);
        return count;
    }
}
