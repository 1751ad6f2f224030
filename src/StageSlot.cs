using UnityEngine;

/// <summary>
/// A target hidden in the stage.
/// </summary>
public class StageSlot : MonoBehaviour
{
    public Animation ani;
    public bool isFinded = false;

    public void SetFind()
    {
        isFinded = true;
    }
}
