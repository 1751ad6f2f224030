// Stand-in for the Android share plug-in: logs what would be shared.
using UnityEngine;

public class AndroidSocialGate
{
    public static void StartShareIntent(string _title, string _url, Texture2D _texture, string _extra = "")
    {
        Debug.Log(string.Format("[share] {0}: {1} with a {2}x{3} screenshot {4}", _title, _url, _texture.width, _texture.height, _extra));
    }
}
