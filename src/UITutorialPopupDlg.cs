/// <summary>
/// The tutorial popup: while it is up, the result panels show no ad.
/// </summary>
public class UITutorialPopupDlg : MonoSingletonBase<UITutorialPopupDlg>
{
}
