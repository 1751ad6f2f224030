/*
 * Runs the play screen's trap effects: OpenTrap picks one of three action objects by trap kind,
 * shows it and opens its UIReadyCount with trapCount. Each frame, Update closes any shown action
 * whose countdown no longer reports isOpen, so an action stays up while its countdown does.
 * StopTrap closes all three actions and their countdowns together.
 */
using UnityEngine;

/// <summary>
/// The play screen: the time bar, the skills, the countdowns, the trap actions and the panels.
/// </summary>
public class UIPlayDlg : MonoSingletonBase<UIPlayDlg>
{
    public UIPlayTimer playTimer;
    public UISkillSlotDlg skillSlotDlg;
    public UIReadyDlg readyDlg;
    public UIResultDlg resultDlg;
    public UIStageClearResultDlg stageClearResultDlg;
    public UIPlayMisstionSlot[] missionSlotList;
    public UIInappDlg inappDlg;

    public UIReadyCount readyCount_ice;
    public UIReadyCount readyCount_light;
    public UIReadyCount readyCount_poison;
    public UIReadyCount readyCount_heart;

    public GameObject iceAction;
    public GameObject lightAction;
    public GameObject poisonAction;
    public GameObject timeOverWaring;
    public GameObject curtain;

    // The countdown, in seconds, that a trap's action lasts.
    public int trapCount = 5;

    /// <summary>
    /// Read from activeSelf, so an action counts as shown even while a parent object is hidden.
    /// </summary>
    public bool IsIceAction() { return iceAction.activeSelf; }
    public bool IsLightAction() { return lightAction.activeSelf; }
    public bool IsPoisonAction() { return poisonAction.activeSelf; }

    public void CloseIceAction() { CloseAction(iceAction, readyCount_ice); }
    public void CloseLightAction() { CloseAction(lightAction, readyCount_light); }
    public void ClosePoisonAction() { CloseAction(poisonAction, readyCount_poison); }

    public void StopTrap()
    {
        CloseIceAction();
        CloseLightAction();
        ClosePoisonAction();
    }

    public void CloseTimeOverWaring()
    {
        timeOverWaring.SetActive(false);
    }

    public void CloseCurtain()
    {
        curtain.SetActive(false);
    }

    /// <summary>
    /// Opens the trap's action with its countdown.
    /// </summary>
    public void OpenTrap(SelectDataRecord.eKIND _kind)
    {
        // Opening a kind whose action is already shown opens its countdown again with trapCount.
        switch (_kind)
        {
            case SelectDataRecord.eKIND.ice_1:
            case SelectDataRecord.eKIND.ice_2:
            case SelectDataRecord.eKIND.ice_3:
                OpenAction(iceAction, readyCount_ice);
                break;
            case SelectDataRecord.eKIND.light_1:
            case SelectDataRecord.eKIND.light_2:
            case SelectDataRecord.eKIND.light_3:
                OpenAction(lightAction, readyCount_light);
                break;
            // Any kind other than the six listed here falls to this case and opens the poison
            // action.
            default:
                OpenAction(poisonAction, readyCount_poison);
                break;
        }
    }

    void OpenAction(GameObject _action, UIReadyCount _count)
    {
        _action.SetActive(true);
        _count.Open(trapCount);
    }

    void CloseAction(GameObject _action, UIReadyCount _count)
    {
        _action.SetActive(false);
        // StopTrap reaches this for all three actions, so Close runs on each countdown even when
        // its action was not shown.
        _count.Close();
    }

    void Update()
    {
        // An action ends when its countdown has run out.
        if (IsIceAction() && !readyCount_ice.isOpen)
            CloseIceAction();
        if (IsLightAction() && !readyCount_light.isOpen)
            CloseLightAction();
        if (IsPoisonAction() && !readyCount_poison.isOpen)
            ClosePoisonAction();
    }
}
