/*
 * Shows the ready and go sprites before play. Open stops traps, sets the play zoom, fills the time
 * bar and shows sprite 0. Update advances after readyTime and then goTime. Once the index passes
 * the last sprite, SetState switches the game logic to play and closes.
 */
using UnityEngine;

public class UIReadyDlg : MonoBehaviour {

    public GameObject[] sprite;
    public float readyTime = 2.0f;
    public float goTime = 1.0f;
    
    float m_time = 0.0f;
    int m_index = 0;

    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        UIPlayDlg.instance.StopTrap();
        MonoSingletonBase<GameLogicMgr>.instance.SetCameraTargetZoom(MonoSingletonBase<GameLogicMgr>.instance.zoom_play);
        SetState(0);
        m_time = 0.0f;
        UIPlayDlg.instance.playTimer.SetTime(1.0f);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void SetState(int _index)
    {
        m_index = _index;
        // With two sprites, the sequence is sprite 0 for 2 seconds, then sprite 1 for 1 second,
        // then index 2 starts play.
        if (m_index >= sprite.Length)
        {
            MonoSingletonBase<GameLogicMgr>.instance.getLogicMgr.SetState(eGAME_LOGIC.play);
            Close();
            return;
        }

        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].SetActive(_index == i);
        }
    }

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        m_time += Time.deltaTime;

        if( m_index == 0 &&
            m_time >= readyTime )
        {
            m_time = 0.0f;
            SetState(m_index + 1);
        }

        if (m_index == 1 &&
            m_time >= goTime)
        {
            m_time = 0.0f;
            SetState(m_index + 1);
        }
	}
}
