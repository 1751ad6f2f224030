using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cooldown: shown while it counts down, its fill the fraction left, hidden at zero.
/// </summary>
public class UICoolTime : MonoBehaviour
{
    public Image imgFill;
    float m_total = 0.0f;
    float m_time = 0.0f;

    public bool isShow
    {
        get { return gameObject.activeSelf; }
    }

    public void SetShow(bool _show)
    {
        gameObject.SetActive(_show);
    }

    public void StartCoolTime(float _total, float _time)
    {
        m_total = _total;
        m_time = _time;
        imgFill.fillAmount = m_time / m_total;
        SetShow(true);
    }

    void Update()
    {
        m_time -= Time.deltaTime;
        imgFill.fillAmount = m_time / m_total;
        if (m_time <= 0.0f)
            SetShow(false);
    }
}
