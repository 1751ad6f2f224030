using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The round: loads the current stage at the scene's start, counts the play time, opens the traps
/// and ends the round when every target is found or the time runs out.
/// </summary>
public class GameLogicMgr : MonoSingletonBase<GameLogicMgr>
{
    // The stage's targets, as the scene holds them.
    public StageSlot[] stageSlotList;
    public Camera playCamera;
    public float zoom_play = 40.0f;

    public float playTime = 0.0f;
    public MapRecord curSelectRecord = null;
    public List<SelectDataRecord> curSelectDataList = new List<SelectDataRecord>();
    public List<StageSlot> waveRightList = new List<StageSlot>();

    LogicMgr m_logicMgr = new LogicMgr();
    TargetValue m_zoom = new TargetValue();
    int m_trapIndex = 0;

    public LogicMgr getLogicMgr
    {
        get { return m_logicMgr; }
    }

    public bool isSuccess
    {
        get { return waveRightList.TrueForAll(slot => slot.isFinded); }
    }

    /// <summary>
    /// 3 on a success within the star time, 2 on a later success, 0 on a failure.
    /// </summary>
    public int getStar
    {
        get
        {
            if (!isSuccess)
                return 0;
            return IsSuccStar() ? 3 : 2;
        }
    }

    /// <summary>
    /// The played fraction of the time is still below star_percent, where the time bar's star marker
    /// stands.
    /// </summary>
    public bool IsSuccStar()
    {
        return playTime < curSelectRecord.limit_time * curSelectRecord.star_percent;
    }

    public bool IsFindEnable(StageSlot _slot)
    {
        return _slot.gameObject.activeSelf;
    }

    public void SetCameraTargetZoom(float _zoom)
    {
        m_zoom.SetValue(playCamera.fieldOfView);
        m_zoom.SetTarget(_zoom);
        m_zoom.SetSpeed(20.0f);
    }

    // Starts after the play screen's own Start, which reads the time bar's colour.
    void Start()
    {
        curSelectRecord = GameBaseMgr.Instance.getMapRecord;
        curSelectDataList = XcSingleton<TableMgr>.Instance.selectDataList.FindAll(r => r.map_index == curSelectRecord.index);
        waveRightList = new List<StageSlot>(stageSlotList);

        for (int i = 0; i < UIPlayDlg.instance.missionSlotList.Length && i < waveRightList.Count; i++)
            UIPlayDlg.instance.missionSlotList[i].Open(waveRightList[i]);

        UIPlayDlg.instance.playTimer.Reset();
        m_logicMgr.SetState(eGAME_LOGIC.ready);
        UIPlayDlg.instance.readyDlg.Open();
    }

    void Update()
    {
        if (m_zoom.isMoveing)
        {
            m_zoom.Update();
            playCamera.fieldOfView = m_zoom.getValue;
        }

        if (m_logicMgr.getCurStateType != eGAME_LOGIC.play)
            return;

        playTime += Time.deltaTime;
        float played = playTime / curSelectRecord.limit_time;
        UIPlayDlg.instance.playTimer.SetTime(1.0f - played);

        // The table lists a stage's traps in the order they appear.
        while (m_trapIndex < curSelectDataList.Count && played >= curSelectDataList[m_trapIndex].appear_percent)
        {
            UIPlayDlg.instance.OpenTrap(curSelectDataList[m_trapIndex].kind);
            m_trapIndex++;
        }

        if (isSuccess || played >= 1.0f)
        {
            m_logicMgr.SetState(eGAME_LOGIC.result);
            if (curSelectRecord.type_kind == eMAP_KIND.event_stage)
                UIPlayDlg.instance.stageClearResultDlg.Open();
            else
                UIPlayDlg.instance.resultDlg.Open();
        }
    }
}

/// <summary>
/// The round's state.
/// </summary>
public class LogicMgr
{
    eGAME_LOGIC m_state = eGAME_LOGIC.ready;

    public eGAME_LOGIC getCurStateType
    {
        get { return m_state; }
    }

    public void SetState(eGAME_LOGIC _state)
    {
        m_state = _state;
    }
}
