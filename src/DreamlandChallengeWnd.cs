/*
 * Opens the dreamland challenge window with only a back button, whose click closes the window and
 * calls the Init callback. While it is open, the dreamland level label in the explore window's
 * player info is hidden, and OnClose shows it again.
 */
using System;
using UnityEngine;

public class DreamlandChallengeWnd : BaseWnd
{
    public const string WND_NAME = "DreamlandChallengeWnd";
    private ButtonGroup btnGroup;
    private static DreamlandChallengeWnd instance = null;
    public static DreamlandChallengeWnd Instance
    {
        get { return instance; }
    }

    private System.Action onCloseAction;

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1);
        // Moves the back button's collider depth by -4 relative to its default.
        btnGroup.GetButtonByPos(4).SetColliderDepthOffset(-4);
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();
        AttachUICamera();


        // The label is only changed when the explore window has a player-info control.
        if (null != ExploreWnd.Instance.GetPlayerInfoCtrl())
        {
            ExploreWnd.Instance.GetPlayerInfoCtrl().LblDreamlandLevelName.enabled = false;
        }
    }

    protected override void OnClose()
    {

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        if (null != ExploreWnd.Instance.GetPlayerInfoCtrl())
        {
            ExploreWnd.Instance.GetPlayerInfoCtrl().LblDreamlandLevelName.enabled = true;
        }

    }

    private void AddReference()
    {

    }

    private void AddEventListener()
    {

    }

    private void AttachUICamera()
    {
        
    }

    public void Init(System.Action onCloseCallBack)
    {
        onCloseAction = onCloseCallBack;
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
        if (onCloseAction != null ) onCloseAction();
    }
}
