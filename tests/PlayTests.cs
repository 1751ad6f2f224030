/*
 * Drives the play scene through SceneTest: Load resets saved data and opens a map, Play passes the
 * ready screen, and Run advances time in 0.25 s frames before widgets and logic state are read.
 * Expected times add up those frames, counting the 0.25 s Load already runs, so each check places
 * an event between two frame times. Some tests set logic.playTime directly to jump the round
 * clock.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayTests : SceneTest
{
    [Fact]
    public void ReadyScreenShowsItsSpritesInTurnThenStartsPlay()
    {
        Load(1);
        GameObject[] sprite = dlg.readyDlg.sprite;
        Assert.True(sprite[0].activeSelf && !sprite[1].activeSelf);
        // With Load's 0.25 s this reaches 1.75 s, and the next step 2.25 s, so the sprite change
        // falls between them; play starts by 3.25 s, which is why Play runs 3.0 s.
        Run(1.5f);
        Assert.True(sprite[0].activeSelf);
        Run(0.5f);
        Assert.True(!sprite[0].activeSelf && sprite[1].activeSelf);
        Assert.Equal(eGAME_LOGIC.ready, logic.getLogicMgr.getCurStateType);
        Run(1.0f);
        Assert.False(dlg.readyDlg.isOpen);
        Assert.Equal(eGAME_LOGIC.play, logic.getLogicMgr.getCurStateType);
    }

    [Fact]
    public void CountdownShowsEachNumberThenClosesOneSecondAfterOne()
    {
        Load(1);
        UIReadyCount count = dlg.readyCount_heart;
        count.Open(3);
        Assert.Equal("3", count.textText.text);
        Run(1.0f);
        Assert.Equal("2", count.textText.text);
        Run(1.0f);
        Assert.Equal("1", count.textText.text);
        // The dialog closes one full second after "1" appears, between 0.75 s and 1.0 s.
        Run(0.75f);
        Assert.True(count.isOpen);
        Run(0.25f);
        Assert.False(count.isOpen);
    }

    [Fact]
    public void TimeBarShowsTheTimeLeftWithStarMarkerAndTrapIcons()
    {
        Load(1);
        UIPlayTimer timer = dlg.playTimer;
        Color start = timer.imgTime.color;
        // Stage 1: star_percent 0.5 and an ice trap at 0.3 on a bar 400 wide.
        Assert.Equal(0.0f, timer.imgStar.transform.localPosition.x, 3);
        Transform icon = logic.curSelectDataList[0].icon.transform;
        Assert.Same(timer.transform, icon.parent);
        // On a bar 400 wide centred at 0, the trap at 0.3 sits at -200 + 0.3 × 400 = -80 and the
        // star at 0.5 at 0.
        Assert.Equal(-80.0f, icon.localPosition.x, 3);

        Play();
        Run(12.0f);
        // If playTime is 12, left is 0.8, the fill is 0.8 and the marker sits at 200 - 320 = -120;
        // the marker moves from -200 at the start to 200 at the end, while the hue moves toward 1
        // by the elapsed fraction.
        float left = 1.0f - logic.playTime / 60.0f;
        Assert.Equal(left, timer.imgTime.fillAmount, 3);
        Assert.Equal(200.0f - 400.0f * left, timer.imgTimeBar.transform.localPosition.x, 2);
        float h, s, v;
        Color.RGBToHSV(start, out h, out s, out v);
        Color expected = Color.HSVToRGB(Mathf.Lerp(h, 1.0f, 1.0f - left), s, v);
        Assert.Equal(expected.r, timer.imgTime.color.r, 3);
        Assert.Equal(expected.b, timer.imgTime.color.b, 3);
    }

    [Fact]
    public void StarLossPlaysOnceARoundAndNeverOnAnEventStage()
    {
        Load(1);
        Play();
        Animation star = dlg.playTimer.starAni;
        // Stage 1's star mark is half of 60 s, so from 29 s the loss animation is not yet playing
        // at 29.5 s, plays by 30.25 s and is over by 31.25 s.
        logic.playTime = 29.0f;
        Run(0.5f);
        Assert.False(star.IsPlaying("heart_fail"));
        Run(0.75f);
        Assert.True(star.IsPlaying("heart_fail"));
        Run(1.0f);
        Assert.False(star.IsPlaying("heart_fail"));

        // On event stage 101 the star image is hidden, and even 80 s plays no star loss.
        Load(101);
        Assert.False(dlg.playTimer.imgStar.activeSelf);
        Play();
        logic.playTime = 80.0f;
        Run(1.0f);
        Assert.False(dlg.playTimer.starAni.IsPlaying("heart_fail"));
    }

    [Fact]
    public void MissionSlotSwingsTheTargetsModelAndRunsOffWhenFound()
    {
        Load(1);
        UIPlayMisstionSlot slot = dlg.missionSlotList[0];
        GameObject model = slot.model;
        Assert.NotSame(logic.waveRightList[0].ani.gameObject, model);
        Assert.Same(slot.transform, model.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("UI"), model.layer);
        Assert.True(slot.model_ani.IsPlaying("idle01"));

        float before = Yaw(model);
        Run(0.5f);
        Assert.True(Yaw(model) > before);
        Run(1.5f);
        Assert.Equal(225.0f, Yaw(model), 2);
        slot.btnClick.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(190.0f, Yaw(model), 2);

        logic.waveRightList[0].SetFind();
        Run(0.25f);
        Assert.True(slot.model_ani.IsPlaying("run01_01"));
        Assert.Equal(UIPlayMisstionSlot.eSTATE.MOVE, slot.m_state);
        Run(2.0f);
        Assert.True(null == slot.model);
        Assert.True(null != dlg.missionSlotList[1].model);
    }

    /// <summary>
    /// For a turn only about y the quaternion is (0, sin θ/2, 0, cos θ/2), so 2·atan2(y, w) gives
    /// θ: at 225 degrees y ≈ 0.924 and w ≈ -0.383, and atan2 gives 112.5.
    /// </summary>
    static float Yaw(GameObject _model)
    {
        Quaternion rot = _model.transform.localRotation;
        return 2.0f * Mathf.Atan2(rot.y, rot.w) * Mathf.Rad2Deg;
    }

    [Fact]
    public void SkillButtonsSpendAChargeOrPayARisingPrice()
    {
        Load(1, 1000, 300);
        data.AddSkill_trap(1);
        Play();
        UISkillSlot[] skills = dlg.skillSlotDlg.skillSlotList;
        Assert.Equal("1", skills[0].haveCount.text);
        Assert.Equal("200", skills[2].needGold.text);

        dlg.OpenTrap(SelectDataRecord.eKIND.ice_2);
        skills[0].btnClick.onClick.Invoke();
        Assert.False(dlg.IsIceAction());
        Assert.Equal(0, data.getSkill_trap);
        Assert.Equal(300, data.getSeed);
        Assert.True(skills[0].cooltime.isShow);

        logic.playTime = 15.0f;
        // Takes 10 s off the clock (15 to 5) for 100 seed; the label then shows the next price,
        // 200, in the affordable colour since 200 seed remain.
        skills[1].btnClick.onClick.Invoke();
        Assert.Equal(5.0f, logic.playTime, 3);
        Assert.Equal(200, data.getSeed);
        Assert.Equal("200", skills[1].needGold.text);
        Assert.Equal(dlg.skillSlotDlg.gold_have, skills[1].needGold.color);

        // Paying 200 gold finds a target and doubles the shown price to 400.
        skills[2].btnClick.onClick.Invoke();
        Assert.Equal(800, data.getGold);
        Assert.True(logic.waveRightList[0].isFinded);
        Assert.Equal("400", skills[2].needGold.text);
        Run(0.25f);
        Assert.Equal("0", skills[0].haveCount.text);
        Run(5.0f);
        Assert.False(skills[0].cooltime.isShow);

        // The second paid time skill costs twice the base price, and 100 seed no longer covers a third.
        logic.playTime = 7.0f;
        skills[1].btnClick.onClick.Invoke();
        Assert.Equal(0, data.getSeed);
        // 7 - 10 stops at 0, and paying 200 leaves 0 seed, below the next price, so the label
        // turns to the unaffordable colour.
        Assert.Equal(0.0f, logic.playTime);
        Assert.Equal(dlg.skillSlotDlg.gold_nohave, skills[1].needGold.color);
    }

    [Fact]
    public void SkillClicksThatCannotActSpendNothing()
    {
        Load(1, 1000, 300);
        UISkillSlot[] skills = dlg.skillSlotDlg.skillSlotList;
        data.AddSkill_find(1);
        // Before play.
        skills[1].btnClick.onClick.Invoke();
        Assert.Equal(300, data.getSeed);

        Play();
        // No trap action open.
        skills[0].btnClick.onClick.Invoke();
        Assert.Equal(300, data.getSeed);
        Assert.False(skills[0].cooltime.isShow);

        // No target that can be found, with a charge and with gold.
        foreach (StageSlot target in logic.waveRightList)
            target.gameObject.SetActive(false);
        skills[2].btnClick.onClick.Invoke();
        Assert.Equal(1, data.getSkill_find);
        data.AddSkill_find(-1);
        skills[2].btnClick.onClick.Invoke();
        Assert.Equal(1000, data.getGold);

        // During the cooldown.
        skills[1].btnClick.onClick.Invoke();
        // The first click pays 100 seed and starts the cooldown, so the second click spends
        // nothing.
        Assert.Equal(200, data.getSeed);
        skills[1].btnClick.onClick.Invoke();
        Assert.Equal(200, data.getSeed);
    }

    [Fact]
    public void RankImagesTurnEveryShowTimeAndWrap()
    {
        Load(1);
        UIShowRankScore rank = dlg.resultDlg.gameObject.GetComponentInChildren<UIShowRankScore>();
        dlg.resultDlg.gameObject.SetActive(true);
        Run(0.25f);
        Assert.True(rank.img[0].activeSelf && !rank.img[1].activeSelf);
        Run(3.0f);
        Assert.True(!rank.img[0].activeSelf && rank.img[1].activeSelf);
        Run(6.0f);
        Assert.True(rank.img[0].activeSelf);
        // An index of -1 selects img[2], so negative indexes wrap as well.
        rank.SetImg(-1);
        Assert.True(rank.img[2].activeSelf && !rank.img[0].activeSelf);
    }

    [Fact]
    public void DragMovesTheObjectByThePointersDelta()
    {
        Load(1);
        Transform view = scene.dragObject.transform;
        view.localPosition = new Vector3(5.0f, 5.0f, 0.0f);
        scene.dragObject.OnDrag(new PointerEventData { delta = new Vector2(10.0f, -4.0f) });
        Run(0.25f);
        // (5, 5) plus the delta (10, -4).
        Assert.Equal(new Vector3(15.0f, 1.0f, 0.0f), view.localPosition);

        // With a target set, the target moves and this object stays.
        RectTransform map = new GameObject("map", typeof(RectTransform)).GetComponent<RectTransform>();
        scene.dragObject.target = map;
        scene.dragObject.OnDrag(new PointerEventData { delta = new Vector2(10.0f, -4.0f) });
        Run(0.25f);
        // The map starts at the origin, so it ends at the delta while this object stays put.
        Assert.Equal(new Vector3(10.0f, -4.0f, 0.0f), map.localPosition);
        Assert.Equal(new Vector3(15.0f, 1.0f, 0.0f), view.localPosition);
    }

    [Fact]
    public void RoundOpensItsTrapsAndEndsWhenTheTimeRunsOut()
    {
        Load(1);
        Assert.Equal(3, logic.waveRightList.Count);
        Assert.Same(logic.waveRightList[2], dlg.missionSlotList[2].mapwavedata);
        Play();
        Run(17.5f);
        // The ice trap at 0.3 of the round opens between 17.5 and 17.75 s after Play, counts down
        // from 5 and is off between 22.5 and 23.0 s.
        Assert.False(dlg.IsIceAction());
        Run(0.25f);
        Assert.True(dlg.IsIceAction());
        Assert.Equal("5", dlg.readyCount_ice.textText.text);
        Run(4.75f);
        Assert.True(dlg.IsIceAction());
        Run(0.5f);
        Assert.False(dlg.IsIceAction());

        logic.playTime = 59.5f;
        Run(0.25f);
        // The round ends on the second frame from 59.5 s, when the clock reaches 60, as a failure
        // that grants no gold.
        Assert.False(dlg.resultDlg.isOpen);
        Run(0.25f);
        Assert.True(dlg.resultDlg.isOpen);
        Assert.Equal(eGAME_LOGIC.result, logic.getLogicMgr.getCurStateType);
        Assert.True(dlg.resultDlg.failed[0].activeSelf);
        Assert.False(dlg.resultDlg.startParent.activeSelf);
        Assert.Equal(0, data.getGold);
    }
}
