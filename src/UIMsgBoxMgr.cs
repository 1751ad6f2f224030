using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The message boxes and the loading box.
/// </summary>
public class UIMsgBoxMgr : MonoSingletonBase<UIMsgBoxMgr>
{
    public enum eMSG_BOX_TYPE
    {
        normal,
    };

    // One box for each eMSG_BOX_TYPE.
    public UIMsgBox[] msgBoxList;
    public GameObject loading;

    public void OpenLoading()
    {
        loading.SetActive(true);
    }

    public void CloseLoading()
    {
        loading.SetActive(false);
    }

    public void OpenMsgBox(string _text, UIMsgBox.eBTN_TYPE _btnType, eMSG_BOX_TYPE _type, UnityAction _ok, UnityAction _cancel, string _title)
    {
        msgBoxList[(int)_type].Open(_text, _btnType, _ok, _cancel, _title);
    }
}
