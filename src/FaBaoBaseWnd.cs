using UnityEngine;

/// <summary>
/// Artifact (fabao) host window opened from the HUD, which hides PushMapWnd and HUDWnd while it is
/// open; its back button closes it and shows whichever of the two is still open.
/// </summary>
public class FaBaoBaseWnd : BaseWnd
{
    private ButtonGroup btnSet;

    public FaBaoBaseWnd()
    {
    }

    protected override void OnOpen()
    {
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        AtlasManager.GetInstance().LoadAtlasData("FaBaoAtlas");
        AtlasManager.GetInstance().LoadAtlasData("FaBaoIconAtlas");
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui", CloseThis, 24f, 1f, false);
    }

    private void CloseThis(GameObject go)
    {
        GameApp.GetUIManager().CloseWnd("FaBaoBaseWnd");
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
    }

    protected override void OnClose()
    {
        btnSet = null;
        base.OnClose();
    }
}
