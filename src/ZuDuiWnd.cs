using UnityEngine;

/// <summary>
/// Team line-up window; the panel singleton is looked up under the root when not already set.
/// </summary>
public class ZuDuiWnd : BaseWnd
{
    public ZuDuiWnd()
    {

    }

    protected override void OnOpen()
    {
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        ZuDuiInit();
    }
    void ZuDuiInit()
    {
        if (!TeamWndPanel.Instance)
            TeamWndPanel.Instance = WndRootGameobject.GetComponentInChildren<TeamWndPanel>();
        TeamWndPanel.Instance.Init();
    }
}
