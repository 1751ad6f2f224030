/*
 * Shows a countdown that steps once per second. Open(n) activates the object and displays n, then
 * n-1, down to 1, each for one second, and then closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReadyCount : MonoBehaviour {

    public Animation ani;
    public Text textText;
    float m_time = 0.0f;
    int m_count = 0;

    public void Open(int _count)
    {
        gameObject.SetActive(true);
        m_count = _count;
        m_time = 0.0f;
        Action();
    }

    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Action()
    {
        ani.CrossFade("scaleheart");
        textText.text = m_count.ToString();
        m_count--;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        if( m_time >= 1.0f )
        {
            // For Open(3), the display reads 3, 2, 1 with m_count ending at 0, and one second
            // after 1 it closes.
            if( m_count <= 0 )
            {
                Close();
            }
            else
            {
                m_time = 0.0f;
                Action();
            }
        }
    }
}
