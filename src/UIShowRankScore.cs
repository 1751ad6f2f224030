/*
 * Shows one object of img at a time and moves to the next every showTime seconds, wrapping past
 * the end. SetImg does the switching and resets the timer that Update adds to.
 */
using UnityEngine;

public class UIShowRankScore : MonoBehaviour
{
    public GameObject[] img;

    private float m_time = 0f;
    private int m_index = 0;
    public float showTime = 3f;

    public void SetImg(int _index)
    {
        m_time = 0f;
        m_index = _index;
        // Out-of-range indexes wrap. A negative one picks the last entry, and one at or past the
        // length picks 0, so with three images Update's SetImg(3) goes back to index 0.
        if (_index < 0)
        {
            m_index = (img.Length - 1);
        }

        if (_index >= img.Length)
        {
            m_index = 0;
        }

        for (int i = 0; i < img.Length; i++)
        {
            if (i == m_index)
            { 
                img[i].SetActive(true);
            }
            else
            {
                img[i].SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        SetImg(0);
    }

    // Update is called once per frame
    void Update()
    {
        m_time += Time.deltaTime;
        if (m_time >= showTime)
        {
            SetImg(m_index + 1);
        }
    }
}
