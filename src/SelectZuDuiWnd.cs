/*
 * Binds the window's "Anchor-Center" anchor to the UI camera on open, then finds and caches the
 * SelectZuDuiPanel instance among its children, calling init when the window opens and SortInit on
 * every UpdateOnce.
 */
using UnityEngine;

public class SelectZuDuiWnd : BaseWnd
{
    public SelectZuDuiWnd()
    {
        
    }

    protected override void OnOpen()
    {
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        SelectZuDuiInit();
    }
    void SelectZuDuiInit()
    {
        if (!SelectZuDuiPanel.Instance)
            SelectZuDuiPanel.Instance = WndRootGameobject.GetComponentInChildren<SelectZuDuiPanel>();
        SelectZuDuiPanel.Instance.init();
    }
    public override void UpdateOnce()
    {
        if (!SelectZuDuiPanel.Instance)
            SelectZuDuiPanel.Instance = WndRootGameobject.GetComponentInChildren<SelectZuDuiPanel>();
        SelectZuDuiPanel.Instance.SortInit();
    }
}
