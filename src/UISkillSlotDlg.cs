/*
 * Holds the skill slots and the two price-label colors that UISkillSlot reads; Open does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillSlotDlg : MonoBehaviour {

    public UISkillSlot[] skillSlotList;
    public Color gold_nohave = Color.white;
    public Color gold_have = Color.red;

    public void Open()
    {
    }
}
