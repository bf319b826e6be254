/*
 * Hosts the treasure-box panel component and a back button, and manages which windows are shown
 * around it. On open it finds and initialises the component and button group once, registers the
 * component's delegates and shows it; on close it removes the delegates. The recharge flow hides
 * this window, and ShopWnd when open, then shows them again. Going back restores the opener, the
 * remembered last opener or HUDWnd, in that order, before this window closes.
 */
using UnityEngine;

public class MoonLightTreasureWnd : BaseWnd
{
    private MoonLightTreasureComponent _component;
    private ButtonGroup _btnSet;

    protected override void OnOpen()
    {
        _AddReference();
        _RegDelegate();
        _Show();
    }

    protected override void OnClose()
    {
        _RemoveDelegate();
    }

    /// <summary>
    /// Showing activates the base window before the component; hiding hides the component before
    /// the base window.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive == true)
        {
            base.SetActive(bActive);
            _component.SetVisible(bActive);
        }
        else
        {
            _component.SetVisible(bActive);
            base.SetActive(bActive);
        }
    }

    private void _Show()
    {
        _component.Show();
    }

    private void _RegDelegate()
    {
        _component.RegDelegate();
    }

    private void _RemoveDelegate()
    {
        _component.RemoveDelegate();
    }

    private void _AddReference()
    {
        if (null == _btnSet)
        {
            // The button group is created once and kept, but its back button is set up again on
            // every open.
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);
        }
        _btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightDown, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", onBack, 24f);
        _btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightDown).SetClickedSound("1");

        if (null == _component)
        {
            // The component is looked up and initialised only once, and the recharge and hide/show
            // callbacks are wired at the same time.
            _component = WndRootGameobject.transform.Find("Anchor-Center").GetComponent<MoonLightTreasureComponent>();
            _component.Init();
            _component.DeleOpenRecharge = _OpenRechargeWin;
            _component.DeleHiddenForIconOpen = _hideWhenIconShow;
            _component.DeleShowForIconClose = _showWhenIconHidden;
        }
    }

    /// <summary>
    /// Hides this window, and ShopWnd when it is open, while the recharge flow is shown;
    /// _showWhenIconHidden reverses both.
    /// </summary>
    private void _hideWhenIconShow()
    {
        SetActive(false);
        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(false);
        }
    }
    private void _showWhenIconHidden()
    {
        SetActive(true);
        // ShopWnd is reactivated only if it is still open.
        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(true);
        }
    }

    private void onBack(GameObject go)
    {
        // The previous window is restored before this one closes.
        _OpenWin();
        this.CloseWnd();
    }

    private void _OpenRechargeWin()
    {
        //充值窗口
        sLastOpenWndName = OpenerWndName;
        // The opener was just copied to sLastOpenWndName so _OpenWin can still fall back to it;
        // this window is then hidden rather than closed.
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
        SetActive(false);
    }

    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // An already open recharge window is only reactivated and keeps its earlier type; a new
        // one is opened with this window as its opener and then given the type.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            //充值窗口
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "MoonLightTreasureWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd rechargeWin = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            rechargeWin.SetType(type);
        }
    }

    private void _OpenWin()
    {
        // OpenerWndName takes priority, then sLastOpenWndName, then HUDWnd when both are empty.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else if (!string.IsNullOrEmpty(sLastOpenWndName))
        {
            _SetWndActive(sLastOpenWndName);
        }
        else
        {
            _SetWndActive("HUDWnd");
            return;
        }
    }

    private void _SetWndActive(string winName)
    {
        if (!string.IsNullOrEmpty(winName))
        {
            // An open window is reactivated; otherwise it is opened on the max layer.
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
            }
        }
    }
}
