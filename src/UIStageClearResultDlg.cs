/*
 * The result screen shown when a stage ends. Open closes the play dialog's overlays and shows the
 * success or failure object sets based on GameLogicMgr.isSuccess. On a first clear it grants and
 * saves the stage's reward, and it may also open an ad popup and reports the result to analytics.
 * Update plays the result sound once, a second after Open. The buttons lead to the stage room, the
 * room, a paid replay of the event stage, or a screenshot share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStageClearResultDlg : MonoBehaviour 
{	
	public GameObject[] success;
	public GameObject[] failed;

    public Button btnMain;
    public Button btnRoom;
    public Button btnRePlay;
    public Button btnScreenShot;

    public GameObject imgRewardChar;
    public GameObject attachRewardChar;

    public Text textRewardGold;
    public GameObject imgRewardGold;

    public Text textRewardCash;
    public GameObject imgRewardCash;

    public Text textTrap;
    public Text textFind;
    public Text textTime;

    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private float m_soundTime = 0f;
    private bool m_isPlayedSound = false;

    private bool m_success = false;

    public void Open()
    {
        // The texts are cleared here and set to "0" below; only the skill reward actually granted
        // overwrites its own text.
        textTime.text = string.Empty;
        textFind.text = string.Empty;
        textTrap.text = string.Empty;

        gameObject.SetActive(true);

        UIPlayDlg.instance.StopTrap();
        UIPlayDlg.instance.readyCount_poison.Close();
        UIPlayDlg.instance.readyCount_ice.Close();
        UIPlayDlg.instance.readyCount_light.Close();
        UIPlayDlg.instance.readyCount_heart.Close();
        UIPlayDlg.instance.CloseTimeOverWaring();
        UIPlayDlg.instance.CloseCurtain();
        UIPlayDlg.instance.StopTrap();

		// success decides which objects are visible and whether rewards are granted. It is kept in
		// m_success for the delayed sound.
		bool success = MonoSingletonBase<GameLogicMgr>.instance.isSuccess;

        m_success = success;

        // Resetting the timer and flag lets each Open play its result sound again.
        m_soundTime = 0f;
        m_isPlayedSound = false;

		for (int i = 0, max = this.success.Length; i < max; i++) 
		{
			this.success[i].SetActive(success);
		}
		
		for (int i = 0, max = failed.Length; i < max; i++) 
		{
			failed[i].SetActive(!success);
		}

        textTime.text = "0";
        textFind.text = "0";
        textTrap.text = "0";

        if(success)
        {
            RewardRecordData rrd = GameBaseMgr.GetRewardRecordData(3, GameBaseMgr.Instance.getMapRecord.type_kind, GameBaseMgr.Instance.getMapRecord.type_index);
            bool isSaveGameData = false;
            // The reward is granted only on a first clear, when the stored stage index is at or
            // below this stage's index, and progress then moves to index + 1. With a stored 5,
            // clearing stage 5 stores 6. Replaying stage 4 grants nothing.
            if (XcSingleton<GameInfoMgr>.Instance.gameData.getStageIdx <= GameBaseMgr.Instance.getMapRecord.type_index)
            {
                isSaveGameData = true;
                XcSingleton<GameInfoMgr>.Instance.gameData.SetStageIdx(GameBaseMgr.Instance.getMapRecord.type_index + 1);
                GameBaseMgr.Instance.isStageClear = true;
            }
            else
            {
                rrd = null;
            }

            // Reaching this point means the first-clear branch above ran, so isSaveGameData is
            // already true and the new stage index is saved together with any reward.
            if (null != rrd)
            {
                switch(rrd.rewardType)
                {
                    case eREWARD_TYPE.gold:
                        if (null != textRewardGold)
                        {
                            textRewardGold.text = MathUtil.GetGoldString(rrd.amount);
                        }

                        XcSingleton<GameInfoMgr>.Instance.gameData.AddGold(rrd.amount);
                        isSaveGameData = true;
                        break;
                    case eREWARD_TYPE.seed:
                        if (null != textRewardCash)
                        {
                            textRewardCash.text = MathUtil.GetGoldString(rrd.amount);
                        }

                        XcSingleton<GameInfoMgr>.Instance.gameData.AddSeed(rrd.amount);
                        isSaveGameData = true;
                        break;
                    case eREWARD_TYPE.user:
                        // For a character reward, amount is used as the entity table key. The
                        // model at record.path is created under attachRewardChar on the UI layer
                        // at scale 100, and the key is added to the collection, which is saved
                        // apart from gameData. If no record is found, nothing is shown or added.
                        var record = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(rrd.amount);
                        if (null != record)
                        {
                            var Go = ResUtil.CreateGameObject(record.path, attachRewardChar.transform);
                            ResUtil.SetChildLayer(Go.transform, "UI");
                            Go.transform.localScale = new Vector3(100f, 100f, 100f);

                            XcSingleton<GameInfoMgr>.Instance.collectData.AddCollectData(rrd.amount);
                            XcSingleton<GameInfoMgr>.Instance.collectData.Save();
                            GameBaseMgr.Instance.rewardCollectIndex = rrd.amount;
                        }
                        break;
                    // Skill rewards write their amount to the matching text and add that many
                    // stored charges; none of the three reward images shows for them.
                    case eREWARD_TYPE.time:
                        textTime.text = rrd.amount.ToString();
                        XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_time(rrd.amount);
                        isSaveGameData = true;
                        break;
                    case eREWARD_TYPE.trap:
                        textTrap.text = rrd.amount.ToString();
                        XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_trap(rrd.amount);
                        isSaveGameData = true;
                        break;
                    case eREWARD_TYPE.find:
                        textFind.text = rrd.amount.ToString();
                        XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_find(rrd.amount);
                        isSaveGameData = true;
                        break;
                    default:
                        break;
                }

                // At most one of the gold, cash and character images stays visible, the one
                // matching the reward type.
                if (null != imgRewardGold)
                {
                    imgRewardGold.SetActive(rrd.rewardType == eREWARD_TYPE.gold);
                }

                if (null != imgRewardCash)
                {
                    imgRewardCash.SetActive(rrd.rewardType == eREWARD_TYPE.seed);
                }

                if (null != imgRewardChar)
                {
                    imgRewardChar.SetActive(rrd.rewardType == eREWARD_TYPE.user);
                }

                if (isSaveGameData)
                {
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                }
            }
        }
        else
        {
            // On failure all three reward images are hidden.
            if (null != imgRewardGold)
            {
                imgRewardGold.SetActive(false);
            }

            if (null != imgRewardCash)
            {
                imgRewardCash.SetActive(false);
            }

            if (null != imgRewardChar)
            {
                imgRewardChar.SetActive(false);
            }
        }

        // When IsAdsHave is false and no tutorial popup instance exists, Random.Range(0, 100)
        // returns 0 to 99, so the check below opens the ad popup on 25 of those 100 values.
        if (!InappMgr.Instance.IsAdsHave())
        {
            if (null == MonoSingletonBase<UITutorialPopupDlg>.instance)
            {
                if (Random.Range(0, 100) < 25)
                {
                    AdMgr.Instance.OpenPopup();
                }
            }
        }

        SoundMgr.Instance.CloseBgm();
        // OnClick_Replay raises replay_event_count after each paid replay, and the count is
        // reported here less one.
        AnalyticsMgr.Instance.GameEventResult(GameBaseMgr.Instance.getMapRecord.type_index, success, XcSingleton<Define>.Instance.replay_event_count - 1);
	}

    public void OnEventSave()
    {
        // Opens the loading box before sending the save request.
        MonoSingletonBase<UIMsgBoxMgr>.instance.OpenLoading();
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.saveGameData);
    }

	public void OnClick_menu() 
	{
        GameBaseMgr.Instance.OpenStageRoomScene();
	}



    private void OnClick_room()
    {
        GameBaseMgr.Instance.OpenRoomScene();
    }

    private void OnClick_Replay()
    {
        // The replay price is the replay count times the per-replay gold; a count of 2 and 50 gold
        // cost 100. The count goes up after the scene is opened, so the next replay costs one step
        // more.
        long needGold = XcSingleton<Define>.Instance.replay_event_count * XcSingleton<Define>.Instance.need_replay_event_gold;

        if (XcSingleton<GameInfoMgr>.Instance.gameData.getGold < needGold)
            return;

        XcSingleton<GameInfoMgr>.Instance.gameData.AddGold(-needGold);
        XcSingleton<GameInfoMgr>.Instance.gameData.Save();

        GameBaseMgr.Instance.OpenEventStageScene(GameBaseMgr.Instance.eventStageGroupIndex);
        XcSingleton<Define>.Instance.replay_event_count += 1;
    }

    /// <summary>
    /// Waits for the end of the frame, copies the whole screen into a new texture, passes it to the
    /// Android share intent and then destroys it.
    /// </summary>
    IEnumerator PostScreenshot()
    {
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame();

		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		
		AndroidSocialGate.StartShareIntent("LiberVember", Define.review_url, tex);
		// Destroy the texture
		Destroy( tex );
    }

    private void OnClick_ScreenShot()
    {
        // Does nothing when the permission check fails.
        if (!PermisstionsMgr.Instance.CheckPermission())
        {
            return;
        }

        StartCoroutine(PostScreenshot());
    }

    void Awake()
    {
        if (null != btnMain)
        {
            // Listeners run in the order they were added, so the button sound plays before the
            // action. The screenshot button gets no sound.
            btnMain.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnMain.onClick.AddListener(OnClick_menu);
        }

        if (null != btnRoom)
        {
            btnRoom.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRoom.onClick.AddListener(OnClick_room);
        }

        if (null != btnRePlay)
        {
            btnRePlay.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRePlay.onClick.AddListener(OnClick_Replay);
        }

        if (null != btnScreenShot)
        {
            btnScreenShot.onClick.AddListener(OnClick_ScreenShot);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Time is counted only until the sound has played. Once m_soundTime passes 1, the success
        // or fail sound plays, and the flag stops further counting until the next Open.
        if (!m_isPlayedSound)
        {
            m_soundTime += Time.deltaTime;
            if (m_soundTime > 1f)
            {

                if (m_success)
                {
                    SoundMgr.Instance.PlayEffectSound("sound/play_result_successx3");
                }
                else
                {
                    SoundMgr.Instance.PlayEffectSound("sound/play_result_fail");
                }

                m_isPlayedSound = true;
            }
        }
    }
}
