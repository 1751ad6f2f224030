using UnityEngine;

/// <summary>
/// A value that moves toward its target by speed per second on each Update.
/// </summary>
public class TargetValue
{
    float m_value = 0.0f;
    float m_target = 0.0f;
    float m_speed = 0.0f;

    public float getValue { get { return m_value; } }
    public float getTarget { get { return m_target; } }
    public bool isMoveing { get { return m_value != m_target; } }

    public void SetValue(float _value) { m_value = _value; }
    public void SetTarget(float _target) { m_target = _target; }
    public void SetSpeed(float _speed) { m_speed = _speed; }

    public void Update()
    {
        m_value = Mathf.MoveTowards(m_value, m_target, m_speed * Time.deltaTime);
    }
}
