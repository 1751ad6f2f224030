/// <summary>
/// A plain class whose Instance is created on first use.
/// </summary>
public class XcSingleton<T> where T : new()
{
    static T s_instance;

    public static T Instance
    {
        get
        {
            if (null == s_instance)
                s_instance = new T();
            return s_instance;
        }
    }
}
