// Stand-in for the uTools tween library (not served by any registry): a working position tween.
using UnityEngine;

namespace uTools
{
    public class uTweenPosition : MonoBehaviour
    {
        public Vector3 from;
        public Vector3 to;
        public float duration;
        float m_time;

        /// <summary>Adds or reuses the tween on _go and moves its localPosition from _from to _to over _duration.</summary>
        public static uTweenPosition Begin(GameObject _go, Vector3 _from, Vector3 _to, float _duration)
        {
            uTweenPosition tween = _go.GetComponent<uTweenPosition>() ?? _go.AddComponent<uTweenPosition>();
            tween.from = _from;
            tween.to = _to;
            tween.duration = _duration;
            tween.m_time = 0.0f;
            tween.enabled = true;
            _go.transform.localPosition = _from;
            return tween;
        }

        void Update()
        {
            m_time += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(from, to, duration > 0.0f ? m_time / duration : 1.0f);
            if (m_time >= duration)
                enabled = false;
        }
    }
}
