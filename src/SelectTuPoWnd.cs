/*
 * Window wrapper that binds its center anchor to the UI camera on open and drives the
 * SelectTuPoPanel inside it. Both entry points first locate the panel among the window's children
 * if Instance is unset; opening runs full init, UpdateOnce only SortInit.
 */
#region

using UnityEngine;

#endregion

public class SelectTuPoWnd : BaseWnd
{
	#region Implement Interface

    protected override void OnOpen()
    {
        Transform mTransform = WndRootGameobject.transform.Find("Anchor-Center");
        mTransform.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        SelectTuPoInit();
    }

    private void SelectTuPoInit()
    {
        if (!SelectTuPoPanel.Instance)
        {
            SelectTuPoPanel.Instance = WndRootGameobject.GetComponentInChildren<SelectTuPoPanel>();
        }
        SelectTuPoPanel.Instance.init();
    }

    public override void UpdateOnce()
    {
        if (!SelectTuPoPanel.Instance)
        {
            SelectTuPoPanel.Instance = WndRootGameobject.GetComponentInChildren<SelectTuPoPanel>();
        }
        SelectTuPoPanel.Instance.SortInit();
    }

	#endregion
}
