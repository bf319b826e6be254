/*
 * Prepares a name-entry panel: on start it stretches the backing shade over the UI camera view,
 * shows a localized warning and clears the input, and SetWarning swaps that warning by text id.
 */
using UnityEngine;

public class ChangeNameWndComponent : MonoBehaviour
{
    public GameObject goBackShade;
    public UIInput playerNameInput;
    public UILabel warningLabel;
	public GameObject ButtonRandomNameObj;
    // Use this for initialization
    void Start()
    {
        AddStretch(goBackShade);
        SetWarning("10211");
        playerNameInput.text = string.Empty;
    }

    void AddStretch(GameObject go)
    {
        UIStretch stretch = go.GetComponent<UIStretch>();
        if (null == stretch)
        {
            stretch = go.AddComponent<UIStretch>();
        }
        stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
        stretch.style = UIStretch.Style.Both;
        // A localScale of 480 by 320 gives an initial size of 0.5 by 0.5 and a relative size 0.1
        // larger on each axis, 0.6 by 0.6.
        stretch.initialSize = new Vector2(go.transform.localScale.x / 960, go.transform.localScale.y / 640);
        stretch.relativeSize = new Vector2(go.transform.localScale.x / 960 + 0.1f, go.transform.localScale.y / 640 + 0.1f);
    }

    public void SetWarning(string textId)
    {
        warningLabel.text = GameApp.GetLocalization().GetText("UILocal", textId);
    }
}
