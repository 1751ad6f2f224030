using UnityEngine;

/// <summary>
/// The store dialog.
/// </summary>
public class UIInappDlg : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
    }
}
