/*
 * Checks the normal and event result dialogs: rewards by stars, what gets saved, the character
 * offer, the level-rise message, replay prices, sharing and where each button leads. Rounds end
 * through FindAll or by pushing playTime past the limit. Saved values are read through a new
 * GameInfoMgr rather than the shared instance, and sharing and sounds are checked in console text
 * captured by Log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResultTests : SceneTest
{
    UIResultDlg result { get { return dlg.resultDlg; } }
    UIStageClearResultDlg clear { get { return dlg.stageClearResultDlg; } }
    /// <summary>
    /// The first message box of the scene's manager, the one the offer and level messages use here.
    /// </summary>
    UIMsgBox box { get { return scene.msgBoxMgr.msgBoxList[0]; } }

    [Fact]
    public void NormalResultGrantsAndSavesTheRewardAndSellsTheExtraCharacter()
    {
        Load(1, 1000);
        Play();
        FindAll();
        Assert.True(result.isOpen && result.success[0].activeSelf && result.star3Effect.activeSelf);
        Assert.True(result.imgStar[2].activeSelf);
        Assert.Equal("300", result.textRewardGold.text);
        // A fresh GameInfoMgr reads the saved values, so 1000 + 300 = 1300 shows the three-star
        // reward was written, not just shown.
        Assert.Equal(1300, new GameInfoMgr().gameData.getGold);

        Assert.True(result.btnAddReceive.gameObject.activeSelf);
        result.btnAddReceive.onClick.Invoke();
        Assert.Equal("Get this character for 500 gold?", box.textMsg.text);
        box.btnOk.onClick.Invoke();
        GameInfoMgr saved = new GameInfoMgr();
        // Accepting the offer takes 500 of the 1300 and saves the collected character.
        Assert.Equal(800, saved.gameData.getGold);
        Assert.True(saved.collectData.IsCollect(1));
        Assert.Equal(1, GameBaseMgr.Instance.rewardCollectIndex);
        Assert.True(result.imgRewardChar.activeSelf && !result.imgRewardGold.activeSelf);

        string shared = Log(() => { result.btnScreenShot.onClick.Invoke(); Run(0.25f); });
        Assert.Contains("[share] AlneVel: " + Define.review_url, shared);

        result.btnNext.onClick.Invoke();
        // The next stage loads between 0.25 and 0.75 s after the click, moving the map index from
        // 1 to 2.
        Run(0.25f);
        Assert.Equal(1, GameBaseMgr.Instance.getMapRecord.index);
        Run(0.5f);
        Assert.Equal(2, GameBaseMgr.Instance.getMapRecord.index);
        Assert.Equal("play", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NormalResultFollowsTheStarsAndTheOffersRules()
    {
        // Two stars: the two-star reward, a replay button and no offer.
        Load(1, 1000);
        Play();
        // 40 s is past stage 1's 30 s star mark, so two stars and the smaller 100 reward.
        logic.playTime = 40.0f;
        FindAll();
        Assert.Equal("100", result.textRewardGold.text);
        Assert.True(result.btnReplay_success.gameObject.activeSelf && !result.imgStar[2].activeSelf);
        Assert.False(result.btnAddReceive.gameObject.activeSelf);

        // A character as the reward: no offer of the stage's other character.
        Load(3, 1000);
        Play();
        FindAll();
        Assert.True(XcSingleton<GameInfoMgr>.Instance.collectData.IsCollect(3));
        Assert.False(result.btnAddReceive.gameObject.activeSelf);

        // No three-star reward row: the offer still shows.
        RewardRecordData row = GameBaseMgr.GetRewardRecordData(3, eMAP_KIND.normal, 1);
        XcSingleton<TableMgr>.Instance.rewardList.Remove(row);
        // TableMgr is not renewed by Load, so the row goes back in finally to keep the table whole
        // for later tests.
        try { Load(1); Play(); FindAll(); }
        finally { XcSingleton<TableMgr>.Instance.rewardList.Add(row); }
        Assert.True(result.btnAddReceive.gameObject.activeSelf);

        // Too little gold: the store opens and the offer stays.
        Load(1);
        Play();
        FindAll();
        // With 0 gold the offer's 500 can't be paid: the store opens instead of a message box.
        result.btnAddReceive.onClick.Invoke();
        Assert.True(dlg.inappDlg.gameObject.activeSelf);
        Assert.False(box.isOpen);
        Assert.True(result.btnAddReceive.gameObject.activeSelf);

        result.btnMain.onClick.Invoke();
        Run(0.75f);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelRiseOffersToSaveToTheServer()
    {
        Load(3);
        XcSingleton<GameInfoMgr>.Instance.collectData.AddCollectData(1);
        // The group level, 1 before play, becomes 2 once the clear adds stage 3's reward
        // character.
        Assert.Equal(1, XcSingleton<GameInfoMgr>.Instance.GetStageGroupLevel());
        Play();
        FindAll();
        Assert.Equal(2, XcSingleton<GameInfoMgr>.Instance.GetStageGroupLevel());
        Assert.Equal("Your stage level went up! Save your game to the server?", box.textMsg.text);
        Assert.True(box.btnCancel.gameObject.activeSelf);
        box.btnOk.onClick.Invoke();
        // Confirming sends the save, so the server copy equals the saved data, and the loading
        // cover is hidden again.
        Assert.Equal(HttpMgr.Instance.saveGameData, HttpMgr.Instance.serverData);
        Assert.False(scene.msgBoxMgr.loading.activeSelf);

        // Without the server only the notice shows; after the last stage "next" leads to the main scene.
        Load(3);
        // With the server marked not ready the message has no cancel button and offers no save.
        HttpMgr.Instance.isInit = false;
        XcSingleton<GameInfoMgr>.Instance.collectData.AddCollectData(1);
        Play();
        FindAll();
        Assert.Equal("Your stage level went up!", box.textMsg.text);
        Assert.False(box.btnCancel.gameObject.activeSelf);
        result.btnNext.onClick.Invoke();
        Run(0.75f);
        Assert.Equal("main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EventResultRewardsTheFirstClearAndSellsReplays()
    {
        Load(101, 1000);
        Play();
        FindAll();
        Assert.True(clear.isOpen && clear.success[0].activeSelf);
        Assert.False(result.isOpen);
        Assert.Equal("2", clear.textTrap.text);
        Assert.Equal("0", clear.textFind.text);
        GameInfoMgr saved = new GameInfoMgr();
        // The first clear of event stage 1 grants 2 trap charges and moves the saved stage index
        // to 2.
        Assert.Equal(2, saved.gameData.getSkill_trap);
        Assert.Equal(2, saved.gameData.getStageIdx);
        Assert.True(GameBaseMgr.Instance.isStageClear);

        string shared = Log(() => { clear.btnScreenShot.onClick.Invoke(); Run(0.25f); });
        Assert.Contains("[share] LiberVember", shared);

        // Replays cost 300 and then 600 gold, so 100 is too little for a third and nothing
        // changes.
        clear.btnRePlay.onClick.Invoke();
        Assert.Equal(700, data.getGold);
        Assert.Equal("event_stage", SceneManager.GetActiveScene().name);
        clear.btnRePlay.onClick.Invoke();
        Assert.Equal(100, data.getGold);
        clear.btnRePlay.onClick.Invoke();
        Assert.Equal(100, data.getGold);

        clear.btnMain.onClick.Invoke();
        Assert.Equal("stage_room", SceneManager.GetActiveScene().name);
        clear.btnRoom.onClick.Invoke();
        Assert.Equal("room", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EventResultGivesNothingOnALaterClearOrAFailure()
    {
        Load(101);
        // With the stage index already at 2 this clear is not the first, so it grants no trap
        // charges.
        data.SetStageIdx(2);
        Play();
        string ended = Log(FindAll);
        Assert.Contains("[sound] bgm stopped", ended);
        Assert.Contains("[analytics] event stage 1 success True", ended);
        Assert.Equal("0", clear.textTrap.text);
        Assert.Equal(0, data.getSkill_trap);

        Load(101);
        Play();
        // 90 s runs the event round out as a failure, with no gold image and the stage index left
        // at 0.
        logic.playTime = 90.0f;
        Run(0.25f);
        Assert.True(clear.failed[0].activeSelf && !clear.imgRewardGold.activeSelf);
        Assert.Equal(0, data.getStageIdx);
    }

    [Fact]
    public void ScreenshotNeedsThePermission()
    {
        Load(1);
        Play();
        FindAll();
        PermisstionsMgr.Instance.isGranted = false;
        string shared = Log(() => { result.btnScreenShot.onClick.Invoke(); Run(0.25f); });
        Assert.DoesNotContain("[share]", shared);
    }
}
