/*
 * Builds the button bar on open and destroys it on close, like the helper window. It also
 * registers feat reward delegates on open and removes them on close, then reactivates the
 * PushMapWnd and HUDWnd roots.
 */
using UnityEngine;

public class BoxMonInfoWnd : BaseWnd
{
    private int isFeatEnable = 10;

    private ButtonGroup btnGroup;
    protected override void OnOpen()
    {
        if (null == btnGroup)
        {
            btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnGroup.transform.position += new Vector3(0, 0, -0.1f);
        }
        btnGroup.SetDraggable(false);
        UIPanelFeatReward.Instance.RegDelegate();
    }

    public ButtonGroup GetButtonGroup()
    {
        return btnGroup;
    }

    protected override void OnClose()
    {
        UIPanelFeatReward.Instance.RemoveDelegate();
        base.OnClose();

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        // Only windows still marked open are reactivated; closed ones stay as they are.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
    }

  
}
