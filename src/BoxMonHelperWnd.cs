/*
 * Builds this window's button bar on open and tears it down on close. OnClose destroys the
 * ButtonGroup and nulls it, so each reopen creates a new one.
 */
using UnityEngine;

public class BoxMonHelperWnd : BaseWnd
{
    private ButtonGroup btnGroup;


    protected override void OnOpen()
    {
        if (null == btnGroup)
        {
            btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            // Nudges the bar 0.1 toward negative z from where AddChild placed it.
            btnGroup.transform.position += new Vector3(0, 0, -0.1f);
        }

        btnGroup.SetDraggable(false);

        // Positions 1, 2 and 4 get no click handler here (null); other code reaches them through
        // GetButtonGroup.
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "0", "TanSuo", null, 24, 1, false);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "0", "TanSuo", null, 24, 1, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "TanSuo", null, 24, 1, false);
        btnGroup.GetButtonByPos(1).SetClickedSound("0");
        btnGroup.GetButtonByPos(2).SetClickedSound("0");
        btnGroup.GetButtonByPos(4).SetClickedSound("0");
    }

    public ButtonGroup GetButtonGroup()
    {
        return btnGroup;
    }

    protected override void OnClose()
    {
        base.OnClose();

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }
}
