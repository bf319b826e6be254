using UnityEngine;

/// <summary>
/// Preview window that creates its own ButtonGroup on open, with a gray return button on the right
/// that closes the window by name. On close it destroys the group and fires OnPreviewWndClosed
/// once. mInstance points to the most recently opened window.
/// </summary>
public class RewardCardPreviewWnd : BaseWnd
{
  private ButtonGroup btnGroup = null;
  public static RewardCardPreviewWnd mInstance;
  public PreviewWnd.VoidDelegate OnPreviewWndClosed;

  protected override void OnOpen()
  {
    mInstance = this;
    if (null == btnGroup)
    {
      btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
      // The new group is moved 0.1 along negative z from where it was added.
      btnGroup.transform.position += new Vector3(0, 0, -0.1f);
    }

    btnGroup.SetDraggable(false);
    btnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", null, 24 ,1 , false);
    btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetClickedEventListener(OnReturnBtnClicked);
    btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetClickedSound("0");
  }

  void OnReturnBtnClicked(GameObject go)
  {
    GameApp.GetUIManager().CloseWnd("RewardCardPreviewWnd");
  }

  public ButtonGroup GetButtonGroup()
  {
    return btnGroup;
  }

  override protected void OnClose()
  {
    base.OnClose();

    NGUITools.Destroy(btnGroup.gameObject);
    // Cleared so the next OnOpen builds a fresh group.
    btnGroup = null;

    if (OnPreviewWndClosed != null)
    {
      OnPreviewWndClosed();
      // Cleared after firing, so each assigned handler runs at most once.
      OnPreviewWndClosed = null;
    }
  }
}
