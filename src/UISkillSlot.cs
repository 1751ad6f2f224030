/*
 * A button slot for one in-play skill (trap, time or find), chosen by skillKind. A click works
 * only during play and outside the cool-time. It then spends a stored charge if there is one, or
 * else pays a price that grows with each paid use. After that it applies the skill, replays the
 * use effect, starts the cool-time and refreshes the price label through ResetCost. Update keeps
 * the charge-count label in step with the saved game data. m_useCount is the paid-use multiplier
 * that the click handler and ResetCost share.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillSlot : MonoBehaviour
{
    public eSKILL_KIND skillKind;
    public Button btnClick;
    public Text needGold;
    public UICoolTime cooltime;
    public GameObject useEffect = null;
    public Text haveCount;
    /// <summary>
    /// Holds the multiplier the price label was last drawn with. It starts at 0 while m_useCount
    /// starts at 1, so the first ResetCost from Start always draws.
    /// </summary>
    private int m_resetUseCount = 0;
    private int m_useCount = 1;

    /// <summary>
    /// Starting at -1 makes the first Update write the count label for any count other than -1.
    /// </summary>
    private int m_haveCount = -1;

	/// <summary>
	/// A click that fails a check (wrong state, cool-time running, no target, too little currency)
	/// returns before anything is spent, the effect is shown or the cool-time starts.
	/// </summary>
	private void OnClick_Click()
    {
        if (MonoSingletonBase<GameLogicMgr>.instance.getLogicMgr.getCurStateType != eGAME_LOGIC.play)
        {
            return;
        }

        if (null != cooltime && cooltime.isShow)
        {
            //쿨타임 중
            return;
        }

        long needGold = 0;

        switch (skillKind)
        {
            case eSKILL_KIND.trap:
                // The trap skill only applies while at least one of the ice, light or poison
                // actions is active on the play dialog; otherwise the click does nothing.
                if (!UIPlayDlg.instance.IsIceAction() && !UIPlayDlg.instance.IsLightAction() && !UIPlayDlg.instance.IsPoisonAction())
	            {
                    return;
	            }
                

                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_trap > 0)
                {
                    //count has.
                    XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_trap(-1);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                }
                else
                {
                    //gold use.
                    needGold = (long)XcSingleton<Define>.Instance.getSkill_trap_need * m_useCount;
                    if (XcSingleton<GameInfoMgr>.Instance.gameData.getSeed < needGold)
                    {
                        //gold is not enough
                        return;
                    }
                    XcSingleton<GameInfoMgr>.Instance.gameData.AddSeed(-needGold);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                    // Only paid uses raise the multiplier; spending a stored charge leaves the
                    // price as it was.
                    m_useCount += 1;
                }

                // All three actions are closed, whichever one was active.
                UIPlayDlg.instance.CloseIceAction();
                UIPlayDlg.instance.CloseLightAction();
                UIPlayDlg.instance.ClosePoisonAction();
                SoundMgr.Instance.PlayEffectSound("sound/play_item");
                break;
            case eSKILL_KIND.time:
                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_time > 0)
                {
                    //count has.
                    XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_time(-1);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                }
                else
                {
                    //gold use.
                    needGold = (long)XcSingleton<Define>.Instance.getSkill_time_need * m_useCount;
                    if (XcSingleton<GameInfoMgr>.Instance.gameData.getSeed < needGold)
                    {
                        //gold is not enough
                        return;
                    }
                    XcSingleton<GameInfoMgr>.Instance.gameData.AddSeed(-needGold);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                    m_useCount += 1;
                }

                // Takes 10 off playTime, clamped so it never goes below zero.
                MonoSingletonBase<GameLogicMgr>.instance.playTime -= 10f;
                if(MonoSingletonBase<GameLogicMgr>.instance.playTime < 0f)
                {
                    MonoSingletonBase<GameLogicMgr>.instance.playTime = 0f;
                }
                SoundMgr.Instance.PlayEffectSound("sound/play_item");
                break;
            case eSKILL_KIND.find:
                bool isFind = false;
                // With a stored charge, the first entry of waveRightList that is not yet found and
                // that IsFindEnable accepts is marked found. The charge is spent only if such an
                // entry exists.
                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_find > 0)
                {
                    for (int i = 0; i < MonoSingletonBase<GameLogicMgr>.instance.waveRightList.Count; i++)
                    {
                        if (MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i].isFinded)
                        {
                            continue;            
                        }

                        if (!MonoSingletonBase<GameLogicMgr>.instance.IsFindEnable(MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i]))
                        {
                            continue;
                        }

                        isFind = true;

                        MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i].SetFind();
                        break;
                    }

                    if (!isFind)
                    {
                        //단서로 찾을 놈 없음.
                        return;
                    }

                    XcSingleton<GameInfoMgr>.Instance.gameData.AddSkill_find(-1);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                    SoundMgr.Instance.PlayEffectSound("sound/play_item");
                }
                else
                {
                    // Without a charge, find is paid from the gold balance rather than seed. The
                    // balance is checked before the search, but gold is only taken and the
                    // multiplier raised after a target has been marked.
                    needGold = (long)XcSingleton<Define>.Instance.getSkill_find_need * m_useCount;
                    if (XcSingleton<GameInfoMgr>.Instance.gameData.getGold < needGold)
                    {
                        //gold is not enough
                        return;
                    }

                    for (int i = 0; i < MonoSingletonBase<GameLogicMgr>.instance.waveRightList.Count; i++)
                    {
                        if (MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i].isFinded)
                        {
                            continue;
                        }

                        if (!MonoSingletonBase<GameLogicMgr>.instance.IsFindEnable(MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i]))
                        {
                            continue;
                        }

                        isFind = true;

                        MonoSingletonBase<GameLogicMgr>.instance.waveRightList[i].SetFind();
                        break;
                    }

                    if (!isFind)
                    {
                        //단서로 찾을 놈 없음.
                        return;
                    }

                    XcSingleton<GameInfoMgr>.Instance.gameData.AddGold(-needGold);
                    XcSingleton<GameInfoMgr>.Instance.gameData.Save();
                    m_useCount += 1;
                    SoundMgr.Instance.PlayEffectSound("sound/play_item");
                }
                break;
            default:
                break;
        }
        if (null != useEffect)
        {
            //play effect
            useEffect.SetActive(false);
            useEffect.SetActive(true);
        }

        if (null != cooltime)
        {
            // While the cool-time is shown, further clicks return at the top of OnClick_Click.
            cooltime.StartCoolTime(5f, 5f);
        }

        // Runs after every successful use so the label shows the new multiplier.
        ResetCost();
	}

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);       
    }

    /// <summary>
    /// Redraws the price label only when m_useCount has changed since the last draw. The text color
    /// compares the matching balance (seed for trap and time, gold for find) with the price, using
    /// colors held by the play dialog's skill slot dialog. When that dialog has no instance, only
    /// the text is updated.
    /// </summary>
    private void ResetCost(){
        if(m_resetUseCount == m_useCount)return;
        long needGold = 0;
        switch (skillKind)
        {
            case eSKILL_KIND.trap:
                needGold = (long)XcSingleton<Define>.Instance.getSkill_trap_need * m_useCount;
                if (null != UIPlayDlg.instance)
                {
                    this.needGold.color = (XcSingleton<GameInfoMgr>.Instance.gameData.getSeed >= needGold) ? UIPlayDlg.instance.skillSlotDlg.gold_have : UIPlayDlg.instance.skillSlotDlg.gold_nohave;
                }
                break;
            case eSKILL_KIND.time:
                needGold = (long)XcSingleton<Define>.Instance.getSkill_time_need * m_useCount;
                if (null != UIPlayDlg.instance)
                {
                    this.needGold.color = (XcSingleton<GameInfoMgr>.Instance.gameData.getSeed >= needGold) ? UIPlayDlg.instance.skillSlotDlg.gold_have : UIPlayDlg.instance.skillSlotDlg.gold_nohave;
                }
                break;
            case eSKILL_KIND.find:
                needGold = (long)XcSingleton<Define>.Instance.getSkill_find_need * m_useCount;
                if (null != UIPlayDlg.instance)
                {
                    this.needGold.color = (XcSingleton<GameInfoMgr>.Instance.gameData.getGold >= needGold) ? UIPlayDlg.instance.skillSlotDlg.gold_have : UIPlayDlg.instance.skillSlotDlg.gold_nohave;
                }
                break;
            default:
                break;
        }
        m_resetUseCount = m_useCount;
        // An unknown skillKind leaves the price at 0, and the label shows that.
        this.needGold.text = MathUtil.GetGoldText(needGold);
    }

	void Awake()
    {
        if (null != btnClick)
        {
            btnClick.onClick.AddListener(OnClick_Click);
        }

        if (null != useEffect)
        {
            useEffect.SetActive(false);
        }

        if (null != cooltime)
        {
            cooltime.SetShow(false);
        }
	}

    void Start()
    {
        ResetCost();
    }

    void Update()
    {
        // Each frame, polls the stored charge count for this slot's skill and rewrites the label
        // only when it differs from the last value written.
        switch (skillKind)
        {
            case eSKILL_KIND.trap:
                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_trap != m_haveCount)
                {
                    m_haveCount = XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_trap;
                    haveCount.text = MathUtil.GetGoldText(m_haveCount);
                }
                break;
            case eSKILL_KIND.time:
                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_time != m_haveCount)
                {
                    m_haveCount = XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_time;
                    haveCount.text = MathUtil.GetGoldText(m_haveCount);
                }
                break;
            case eSKILL_KIND.find:
                if (XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_find != m_haveCount)
                {
                    m_haveCount = XcSingleton<GameInfoMgr>.Instance.gameData.getSkill_find;
                    haveCount.text = MathUtil.GetGoldText(m_haveCount);
                }
                break;
            default:
                break;
        }
    }
}
