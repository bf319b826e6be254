using UnityEngine;

/// <summary>
/// Empty slot of the team line-up. Level 0 is an open slot whose button adds a card; any other
/// level is a locked slot that shows the level that unlocks it.
/// </summary>
public class ZuDuiSingleState : MonoBehaviour
{
    public GameObject ClickObj;
    public GameObject ClickButton;
    public UILabel LockLabel;

    public void Init(int unLockLevel)
    {
        if (unLockLevel == 0)
        {
            ClickButton.SetActive(true);
            LockLabel.gameObject.SetActive(false);
        }
        else
        {
            ClickButton.SetActive(false);
            LockLabel.gameObject.SetActive(true);
            LockLabel.text = unLockLevel + GameApp.GetLocalization().GetText("UILocal", 22008);
        }
    }
}
