/*
 * Runs the end-of-stage result screen. Open reads success and star count from GameLogicMgr, closes
 * the play dialog's overlays and countdowns, and shows the matching stars, buttons and panels. It
 * also grants and saves the star reward, may offer an extra character for gold, and reports the
 * result to analytics and, on success, to the cloud. Navigation buttons only record a destination
 * in m_state and play the panel's out animation. Update waits for that animation to stop before
 * opening the scene, and separately plays the result sound once after a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIResultDlg : MonoBehaviour
{
    /// <summary>
    /// Destination picked by a button and carried out by Update once the out animation ends; none
    /// means nothing is pending.
    /// </summary>
    public enum eSTATE
    {
        none,
        main,
        room,
        next_game,
        restart_game,
    };

    public GameObject[] success;
    public GameObject[] failed;
    public GameObject[] imgStar;
    public GameObject imgTryAgain;
    public Button btnMain;
    public Button btnRoom;
    public Button btnNext;
    public Button btnReplay_success;
    public Button btnReplay_Failed;
    public Button btnScreenShot;
    public Button btnAddReceive = null;

    public GameObject imgRewardChar = null;
    public GameObject attachRewardChar = null;
    public Text textRewardGold;
    public GameObject imgRewardGold;
    public Text textRewardCash;
    public GameObject imgRewardCash;
    public GameObject startParent = null;
    public GameObject star3Effect;
    public Animation anipanel;
    public Text textAddReceive = null;

    eSTATE m_state = eSTATE.none;
    float m_rank_score_time = 0.0f;
    float m_soundTime = 0.0f;
    bool m_isPlayedSound = false;
    bool m_success;
    int m_starCount;
    /// <summary>
    /// Character index offered by the extra-receive button; 0 means no offer.
    /// </summary>
    int m_addReceiveCollectChar = 0;

    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// Shows the first _star images: with _star 2, indices 0 and 1 are active, while 0 or -1 hides
    /// them all.
    /// </summary>
    public void SetStar(int _star)
    {
        for (int i = 0; i < imgStar.Length; i++)
        {
            imgStar[i].SetActive(_star > i);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        m_addReceiveCollectChar = 0;
        gameObject.SetActive(true);

        star3Effect.SetActive(false);

        if (null != btnAddReceive)
            btnAddReceive.gameObject.SetActive(false);

        UIPlayDlg.instance.CloseTimeOverWaring();
        UIPlayDlg.instance.CloseCurtain();
        UIPlayDlg.instance.StopTrap();
        UIPlayDlg.instance.readyCount_poison.Close();
        UIPlayDlg.instance.readyCount_ice.Close();
        UIPlayDlg.instance.readyCount_light.Close();
        UIPlayDlg.instance.readyCount_heart.Close();

        bool isSucc = MonoSingletonBase<GameLogicMgr>.instance.isSuccess;
        int starCount = MonoSingletonBase<GameLogicMgr>.instance.getStar;
        // Read before the reward, cloud and analytics calls below, so the check at the end fires
        // only if something called in between raised the stage group level.
        int backupStageLevel = XcSingleton<GameInfoMgr>.Instance.GetStageGroupLevel();

        m_success = isSucc;
        m_starCount = starCount;
        m_soundTime = 0.0f;
        m_isPlayedSound = false;

        if (false == isSucc)
        {
            SetStar(-1);
            startParent.SetActive(false);
        }
        else
        {
            // Three or more stars also turn on the extra effect, and any star at all shows the
            // star parent.
            if (starCount >= 3)
            {
                star3Effect.SetActive(true);
            }

            SetStar(starCount);

            if (starCount > 0)
                startParent.SetActive(true);
            else
                startParent.SetActive(false);
        }

        if (null != btnNext)
            btnNext.gameObject.SetActive(isSucc);
        if (null != btnReplay_Failed)
            btnReplay_Failed.gameObject.SetActive(isSucc == false);
        if (null != imgTryAgain)
            imgTryAgain.SetActive(isSucc == false);

        for (int i = 0; i < success.Length; i++)
            success[i].SetActive(isSucc);

        for (int i = 0; i < failed.Length; i++)
            failed[i].SetActive(isSucc == false);

        if (null != btnReplay_success)
            btnReplay_success.gameObject.SetActive(isSucc && (starCount == 3) == false);

        if (isSucc)
        {
            // A null reward leaves the three reward icons as they were before.
            RewardRecordData reward = GameBaseMgr.GetRewardRecordData(starCount, GameBaseMgr.Instance.getMapRecord.type_kind, GameBaseMgr.Instance.getMapRecord.type_index);
            if (null != reward)
            {
                switch (reward.rewardType)
                {
                    case eREWARD_TYPE.gold:
                        // Gold and seed rewards are added to game data and saved right away; seed
                        // amounts show in the cash text.
                        textRewardGold.text = MathUtil.GetGoldString(reward.amount);
                        XcSingleton<GameInfoMgr>.Instance.gameData.AddGold(reward.amount);
                        XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                        break;
                    case eREWARD_TYPE.seed:
                        textRewardCash.text = MathUtil.GetGoldString(reward.amount);
                        XcSingleton<GameInfoMgr>.Instance.gameData.AddSeed(reward.amount);
                        XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                        break;
                    case eREWARD_TYPE.user:
                        // A character reward is added to the collection, and its model is shown
                        // under attachRewardChar.
                        CreateCollectChar(reward.amount);
                        break;
                }

                if (null != imgRewardGold)
                    imgRewardGold.SetActive(reward.rewardType == eREWARD_TYPE.gold);
                if (null != imgRewardCash)
                    imgRewardCash.SetActive(reward.rewardType == eREWARD_TYPE.seed);
                if (null != imgRewardChar)
                    imgRewardChar.SetActive(reward.rewardType == eREWARD_TYPE.user);
            }

            //획득 가능 정보 이미지 출력.
            {
                // An extra character offer needs three stars, an available character, and a first
                // reward, if any, that was not already a character.
                if (m_starCount >= 3)
                {
                    // A positive result is the character index later granted by Event_AddReceive.
                    m_addReceiveCollectChar = GameBaseMgr.Instance.GetEnableReceiveCollectChar(GameBaseMgr.Instance.getMapRecord.type_kind, GameBaseMgr.Instance.getMapRecord.type_index);
                    if (m_addReceiveCollectChar > 0)
                    {
                        if (null == reward || reward.rewardType != eREWARD_TYPE.user)
                        {
                            btnAddReceive.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            if (null != imgRewardGold)
                imgRewardGold.SetActive(false);
            if (null != imgRewardCash)
                imgRewardCash.SetActive(false);
            if (null != imgRewardChar)
                imgRewardChar.SetActive(false);
        }

        SoundMgr.Instance.CloseBgm();

        // Random.Range(0, 100) yields 0 to 99, so the popup opens on 25 of 100 values, and only
        // when IsAdsHave is false and no tutorial popup exists.
        if (!InappMgr.Instance.IsAdsHave() &&
            null == MonoSingletonBase<UITutorialPopupDlg>.instance &&
            Random.Range(0, 100) < 25)
        {
            AdMgr.Instance.OpenPopup();
        }
        m_soundTime = 0.0f;

        AnalyticsMgr.Instance.GameResult(GameBaseMgr.Instance.getMapRecord.type_index, isSucc, starCount);

        if ( isSucc == true )
        {
            CloudMgr.Instance.GameResult();
        }

        // With HttpMgr ready, the message gets OK and Cancel, and OK runs OnEventSave; otherwise
        // text 24 shows alone with an OK button.
        if (backupStageLevel < XcSingleton<GameInfoMgr>.Instance.GetStageGroupLevel())
        {
            if (HttpMgr.Instance.isInit)
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                str.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(24));
                str.Append(XcSingleton<TableMgr>.Instance.stringTable.GetText(45));
                MonoSingletonBase<UIMsgBoxMgr>.instance.OpenMsgBox(str.ToString(), UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN, UIMsgBoxMgr.eMSG_BOX_TYPE.normal, OnEventSave, null, null);
            }
            else
            {
                MonoSingletonBase<UIMsgBoxMgr>.instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(24), UIMsgBox.eBTN_TYPE.OK_BTN, UIMsgBoxMgr.eMSG_BOX_TYPE.normal, null, null, null);
            }
        }
    }

    /// <summary>
    /// Grants before building the model: collection data is added and saved, then the prefab from
    /// the entity path is created on the UI layer at scale 100, and its index is stored in
    /// rewardCollectIndex. An unknown index only logs an error.
    /// </summary>
    public void CreateCollectChar(int _index)
    {
        EntityRecord char_data = XcSingleton<TableMgr>.Instance.entityTable.GetRecord(_index);
        if (null != char_data)
        {
            XcSingleton<GameInfoMgr>.Instance.collectData.AddCollectData(_index);
            XcSingleton<GameInfoMgr>.Instance.collectData.Save();

            GameObject model = ResUtil.CreateGameObject(char_data.path, attachRewardChar.transform);
            ResUtil.SetChildLayer(model.transform, "UI");
            model.transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);

            GameBaseMgr.Instance.rewardCollectIndex = _index;
        }
        else
        {
            Debug.LogError("UIResultDlg::Open()[ not find char : " + _index);
        }
    }

    public void OnEventSave()
    {
        MonoSingletonBase<UIMsgBoxMgr>.instance.OpenLoading();
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.saveGameData);
    }


    /// <summary>
    /// Each navigation handler only stores the destination and plays out; the scene change happens
    /// in Update after the animation stops.
    /// </summary>
    public void OnClick_menu()
    {
        m_state = eSTATE.main;
        anipanel.Play("out");
    }

    public void OnClick_room()
    {
        m_state = eSTATE.room;
        anipanel.Play("out");
    }

    void OnClick_next()
    {
        m_state = eSTATE.next_game;
        anipanel.Play("out");
    }

    void OnClick_Replay()
    {
        m_state = eSTATE.restart_game;
        anipanel.Play("out");
    }

    /// <summary>
    /// Without enough gold, the in-app dialog opens and the button stays. Otherwise the
    /// confirmation shows the price through text 26, and the button is hidden at once, whether or
    /// not the player confirms.
    /// </summary>
    void OnClick_AddReceive()
    {
        if (m_addReceiveCollectChar <= 0)
            return;

        if (XcSingleton<Define>.Instance.getNeedAddReceive > XcSingleton<GameInfoMgr>.Instance.gameData.getGold)
        {
            UIPlayDlg.instance.inappDlg.Open();
        }
        else
        {
            MonoSingletonBase<UIMsgBoxMgr>.instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(26), XcSingleton<Define>.Instance.getNeedAddReceive),
                UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN, UIMsgBoxMgr.eMSG_BOX_TYPE.normal, Event_AddReceive, null, null);
            btnAddReceive.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Charges the price as a negative AddGold and saves, swaps the reward icons to the character
    /// one, grants the character, then clears the index so OnClick_AddReceive returns early
    /// afterwards.
    /// </summary>
    public void Event_AddReceive()
    {
        XcSingleton<GameInfoMgr>.Instance.gameData.AddGold(-XcSingleton<Define>.Instance.getNeedAddReceive);
        XcSingleton<GameInfoMgr>.Instance.gameData.Save();

        if (null != imgRewardGold)
            imgRewardGold.SetActive(false);
        if (null != imgRewardCash)
            imgRewardCash.SetActive(false);
        if (null != imgRewardChar)
            imgRewardChar.SetActive(true);

        CreateCollectChar(m_addReceiveCollectChar);
        m_addReceiveCollectChar = 0;
    }

    void Update()
    {
        // Plays one result sound, picked from success, three stars or failure, once more than a
        // second has passed since Open reset the timer.
        if (false == m_isPlayedSound)
        {
            m_soundTime += Time.deltaTime;

            if (m_soundTime > 1.0f)
            {
                if (m_success)
                {
                    if (m_starCount >= 3)
                        SoundMgr.Instance.PlayEffectSound("sound/play_result_successx3");
                    else
                        SoundMgr.Instance.PlayEffectSound("sound/play_result_success");
                }
                else
                {
                    SoundMgr.Instance.PlayEffectSound("sound/play_result_fail");
                }

                m_isPlayedSound = true;
            }
        }

        if (eSTATE.room == m_state)
        {
            if (anipanel.isPlaying == false)
            {
                // Resetting the state before loading makes each transition run once, even though
                // Update keeps being called.
                m_state = eSTATE.none;
                GameBaseMgr.Instance.OpenRoomScene();
            }
        }
        else if (eSTATE.main == m_state)
        {
            if (anipanel.isPlaying == false)
            {
                m_state = eSTATE.none;
                GameBaseMgr.Instance.OpenMainScene();
            }
        }
        else if (eSTATE.restart_game == m_state)
        {
            if (anipanel.isPlaying == false)
            {
                m_state = eSTATE.none;
                GameBaseMgr.Instance.StartGame(GameBaseMgr.Instance.getMapRecord.index);
            }
        }
        else if (eSTATE.next_game == m_state)
        {
            if (anipanel.isPlaying == false)
            {
                m_state = eSTATE.none;
                // The next map is looked up from the current type_index; when there is none, the
                // main scene opens instead.
                MapRecord nextMap = XcSingleton<TableMgr>.Instance.mapTable.GetSelectMapRecord(GameBaseMgr.Instance.getMapRecord.type_index);
                if (null != nextMap)
                {
                    GameBaseMgr.Instance.StartGame(nextMap.index);
                }
                else
                {
                    GameBaseMgr.Instance.OpenMainScene();
                }
            }
        }
    }

    IEnumerator PostScreenshot()
    {
        // ReadPixels copies the current render target, so waiting for the end of the frame makes
        // it capture the finished screen.
        yield return new WaitForEndOfFrame();
        
        int width = Screen.width;
        int height = Screen.height;
        // The whole screen is copied into an RGB24 texture without mipmaps, shared with
        // Define.review_url, then destroyed.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0);
        tex.Apply();

        AndroidSocialGate.StartShareIntent("AlneVel", Define.review_url, tex, string.Empty);
        Destroy(tex);
    }

    void OnClick_ScreenShot()
    {
        // Does nothing when the permission check fails; otherwise the capture coroutine is
        // started.
        if( false == PermisstionsMgr.Instance.CheckPermission() )
        {
            return;
        }

        StartCoroutine(PostScreenshot());
    }

    void Awake()
    {
        // Listeners run in the order added, so each button's click sound plays before its handler;
        // the screenshot button has no sound.
        if (null != btnMain)
        {
            btnMain.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnMain.onClick.AddListener(OnClick_menu);
        }

        if (null != btnRoom)
        {
            btnRoom.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnRoom.onClick.AddListener(OnClick_room);
        }

        if (null != btnNext)
        {
            btnNext.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnNext.onClick.AddListener(OnClick_next);
        }

        if (null != btnReplay_success)
        {
            btnReplay_success.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnReplay_success.onClick.AddListener(OnClick_Replay);
        }

        if (null != btnReplay_Failed)
        {
            btnReplay_Failed.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnReplay_Failed.onClick.AddListener(OnClick_Replay);
        }

        if (null != btnScreenShot)
        {
            btnScreenShot.onClick.AddListener(OnClick_ScreenShot);
        }

        if (null != btnAddReceive)
        {
            btnAddReceive.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnAddReceive.onClick.AddListener(OnClick_AddReceive);
        }

        if( null != textAddReceive )
        {
            // The price label is filled once here from the same value OnClick_AddReceive checks
            // against gold.
            textAddReceive.text = XcSingleton<Define>.Instance.getNeedAddReceive.ToString();
        }
    }
}
