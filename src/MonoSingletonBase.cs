using UnityEngine;

/// <summary>
/// instance is the live component of type T: set on Awake, cleared when it is destroyed.
/// </summary>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
    public static T instance = null;

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
