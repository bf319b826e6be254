/*
 * Shop window that shows a shop component with a claim button at position 0 and a back button at
 * position 4. The component's delegates are registered while the window is open and active, and
 * removed when it is hidden or closed. The component reports through DeleGetButtonStatusChanged
 * whether the claim button should be enabled.
 */
using UnityEngine;

public class FeatShopWnd : BaseWnd

{
    private FeatShopComponent           _shopComponent;
    private ButtonGroup                 _btnSet;

    public FeatShopWnd()
    {

    }

    protected override void OnOpen()
    {
        Debuger.Log("OnOpen");
        _AddEventListener();
        _Init();
         // Registration must follow _Init, because the component is only looked up there on the
         // first open.
         _shopComponent.RegDelegate();
         _shopComponent.DeleGetButtonStatusChanged = _SetButtonStatus;
    }
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            _shopComponent.RegDelegate();
        }
        else
        {
            _shopComponent.RemoveDelegate();
            base.SetActive(bActive);
        }
    }


    private void _AddEventListener()
    {
        Debuger.Log("_AddEventListener");
        if (null == _btnSet)
        {
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);
        }


        _btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", _OnBack, 24, 1, false);
        _btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "62", "LingQu", _OnGet, 24, 1, false);
    }

    protected override void OnClose()
    {
        _shopComponent.RemoveDelegate();
        NGUITools.Destroy(_btnSet.gameObject);
        _btnSet = null;
        base.OnClose();

    }
    private void _OnGet(GameObject go)
    {
        _shopComponent.RequestGet();
    }
    /// <summary>
    /// True puts the claim button in its normal state and false disables it. The component calls
    /// this through the delegate set in OnOpen.
    /// </summary>
    private void _SetButtonStatus(bool isActive)
    {
        if (isActive)
        {
            _btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }
        else
        {
            _btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
        }
    }
    
    /// <summary>
    /// Unlike FeatRankWnd, this opens nothing when MonstersInfoWnd is not already open; it only
    /// reactivates an open one.
    /// </summary>
    private void _OnBack(GameObject go)
    {
        CloseWnd();
        if (GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MonstersInfoWnd").SetActive(true);
        }
    }
    private void _Init()
    {
        if (null == _shopComponent)
        {
            _shopComponent = WndRootGameobject.transform.Find("ExploitInfoWnd/Anchor-Center/Shop").GetComponent<FeatShopComponent>();
            _shopComponent.Init();
        }
    }

    private void AddReference()
    {


    }
}
