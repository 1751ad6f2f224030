/*
 * Shows a message with a title, an OK button and, for OK_CANCEL_BTN, a cancel button; Open stores
 * the callbacks, and a click hides the box before running the matching one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A message box: OK and cancel close it, then run their callbacks.
/// </summary>
public class UIMsgBox : MonoBehaviour
{
    public enum eBTN_TYPE
    {
        OK_BTN,
        OK_CANCEL_BTN,
    };

    public Text textTitle;
    public Text textMsg;
    public Button btnOk;
    public Button btnCancel;

    UnityAction m_ok = null;
    UnityAction m_cancel = null;

    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void Open(string _text, eBTN_TYPE _btnType, UnityAction _ok, UnityAction _cancel, string _title)
    {
        gameObject.SetActive(true);
        textMsg.text = _text;
        // A null title shows as empty text.
        textTitle.text = _title ?? string.Empty;
        btnCancel.gameObject.SetActive(_btnType == eBTN_TYPE.OK_CANCEL_BTN);
        // Each Open replaces the callbacks stored by the one before, whatever the button type.
        m_ok = _ok;
        m_cancel = _cancel;
    }

    void Close(UnityAction _action)
    {
        // Hidden first, so a callback that opens the box again leaves it shown.
        gameObject.SetActive(false);
        if (null != _action)
            _action();
    }

    void OnClick_Ok()
    {
        Close(m_ok);
    }

    void OnClick_Cancel()
    {
        Close(m_cancel);
    }

    void Awake()
    {
        btnOk.onClick.AddListener(OnClick_Ok);
        btnCancel.onClick.AddListener(OnClick_Cancel);
    }
}
