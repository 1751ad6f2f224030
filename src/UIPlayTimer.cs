/*
 * Drives the play screen's time bar. SetTime fills the bar, slides its marker, shifts the fill
 * colour's hue and speeds up the bar animation as time runs down. Reset lays out the star marker
 * and one icon per selected trap along the bar at their percentages. Update plays the star-failure
 * sound and animation once when GameLogicMgr reports the star is lost. Start must read the fill's
 * original colour before its first SetTime call, since SetTime overwrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayTimer : MonoBehaviour {

    public Image imgTime = null;
    public Image imgTimeBar = null;
    public GameObject imgStar;
    public Animation starAni;
    public Animation barAni;

    public GameObject[] imgTrap_ice;
    public GameObject[] imgTrap_poison;
    public GameObject[] imgTrap_light;

    RectTransform imgTimeRect = null;
    /// <summary>
    /// Latches after the first star failure so its sound and animation play only once until Reset.
    /// </summary>
    bool m_isStarFailed = false;

    AnimationState m_barState = null;

    /// <summary>
    /// Original fill colour as hue, saturation and value in x, y and z.
    /// </summary>
    Vector3 m_startColor = Vector3.zero;

    public void SetTime(float _percent)
    {
        if (null == imgTime)
            return;

        imgTime.fillAmount = _percent;
        if (null == imgTimeRect)
            imgTimeRect = imgTime.gameObject.GetComponent<RectTransform>();

        // With a 400-wide rect, a full bar puts the marker at x = 200 - 400 = -200, and a
        // quarter-full bar puts it at 200 - 100 = 100.
        imgTimeBar.transform.localPosition = new Vector3(imgTimeRect.rect.width * 0.5f - (imgTimeRect.rect.width * imgTime.fillAmount), -15.0f, 0.0f);

        // Hue moves from the original hue toward 1.0 as time runs out: with a start hue of 0.3 and
        // half the time left, v = 0.65. Saturation and value stay as they were.
        float v = Mathf.Lerp(m_startColor.x, 1.0f, 1.0f - _percent);
        imgTime.color = Color.HSVToRGB(v, m_startColor.y, m_startColor.z);

        if (null != m_barState)
            m_barState.speed = 1.0f + Mathf.Max(0.0f, 1.0f - _percent);
    }

    public void Reset()
    {
        if (null == imgTimeRect)
            imgTimeRect = imgTime.gameObject.GetComponent<RectTransform>();

        m_isStarFailed = false;

        // Event stages hide the star, and Update skips the star check for them.
        if (GameBaseMgr.Instance.getMapRecord.type_kind == eMAP_KIND.event_stage)
        {
            imgStar.SetActive(false);
        }
        else
        {
            imgStar.SetActive(true);
        }

        starAni.Play("heart_reset");

        // Unlike the time marker, these positions run from the left edge: width 400 and
        // star_percent 0.7 give -200 + 280 = 80.
        imgStar.transform.localPosition = new Vector3(-imgTimeRect.rect.width * 0.5f + (imgTimeRect.rect.width * MonoSingletonBase<GameLogicMgr>.instance.curSelectRecord.star_percent), 0.0f, 0.0f);

        for (int i = 0; i < MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList.Count; i++)
        {
            switch (MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].kind)
            {
                // Levels 1 to 3 of each trap kind use prefab index 0 to 2, so each prefab array
                // needs at least three entries.
                case SelectDataRecord.eKIND.ice_1:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_ice[0]);
                    break;
                case SelectDataRecord.eKIND.ice_2:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_ice[1]);
                    break;
                case SelectDataRecord.eKIND.ice_3:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_ice[2]);
                    break;

                case SelectDataRecord.eKIND.light_1:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_light[0]);
                    break;
                case SelectDataRecord.eKIND.light_2:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_light[1]);
                    break;
                case SelectDataRecord.eKIND.light_3:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_light[2]);
                    break;

                case SelectDataRecord.eKIND.poison_1:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_poison[0]);
                    break;
                case SelectDataRecord.eKIND.poison_2:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_poison[1]);
                    break;
                case SelectDataRecord.eKIND.poison_3:
                    MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon = (GameObject)Instantiate(imgTrap_poison[2]);
                    break;
            }

            ResUtil.SetAttach(MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon.transform, transform);
            MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].icon.transform.localPosition = new Vector3(-imgTimeRect.rect.width * 0.5f + (imgTimeRect.rect.width * MonoSingletonBase<GameLogicMgr>.instance.curSelectDataList[i].appear_percent), 0.0f, 0.0f);
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (imgTime != null)
            Color.RGBToHSV(imgTime.color, out m_startColor.x, out m_startColor.y, out m_startColor.z);

        SetTime(1.0f);

        if (null != barAni)
        {
            // The cached state is assigned only after the first SetTime, so that call leaves the
            // bar speed alone.
            m_barState = barAni["scale02"];
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Checks the star only while the game logic is in its play state.
        if (MonoSingletonBase<GameLogicMgr>.instance.getLogicMgr.getCurStateType != eGAME_LOGIC.play)
            return;

        if (GameBaseMgr.Instance.getMapRecord.type_kind == eMAP_KIND.event_stage)
            return;

        if (false == m_isStarFailed)
        {
            if (MonoSingletonBase<GameLogicMgr>.instance.IsSuccStar() == false)
            {
                m_isStarFailed = true;
                SoundMgr.Instance.PlayEffectSound("sound/play_heart_fall");
                starAni.Play("heart_fail");
            }
        }
    }
}
