/*
 * Rank screen window that owns a bottom button group and a rank list component found under its
 * root. On open it builds the buttons, looks up the component, hooks the component's type-change
 * and changed callbacks, shows it and asks it for list type 0. Button 0 goes to the reward screen
 * by hiding this window rather than closing it, so the reward screen's back button can reactivate
 * it. Button 4 closes this window and returns to the monster info screen. The button group is
 * destroyed on close and rebuilt on the next open, while the component reference is kept.
 */
using UnityEngine;

public class FeatRankWnd : BaseWnd

{
    /// <summary>
    /// Badge label on the reward button at position 0. It is assigned in _AddEventListener, so
    /// _OnChanged must not run before that.
    /// </summary>
    private NotifyLabelCtrl _socialNotify;

    private FeatRankComponent           _rankComponent;
    private ButtonGroup                 _btnSet;
    public FeatRankWnd()
    {

    }

    protected override void OnOpen()
    {
        Debuger.Log("OnOpen");
        _AddEventListener();
        _Init();
        _rankComponent.SetVisible(true);
        _rankComponent.ReqeustList((byte)0);
    }
    private void _RegDeledate()
    {
    }

    private void _RemoveDelegate()
    {
    }
    /// <summary>
    /// Refreshes the badge from the manager: a true flag becomes 1, which _OnChanged shows as a
    /// single notify mark.
    /// </summary>
    private void _SetEnableTag()
    {
        bool isEnabled=SFeatRankInfoManager.Instance().IsEnabledGot();
        _OnChanged((uint)(isEnabled?1:0));

    }
    /// <summary>
    /// Showing activates the base first and then the component and badge. Hiding runs the steps in
    /// reverse, so the component is hidden before the window root goes inactive.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            _rankComponent.SetVisible(bActive);
            _SetEnableTag();
        }
        else
        {
            _rankComponent.SetVisible(bActive);
            base.SetActive(bActive);
        }
    }


    private void _AddEventListener()
    {
        Debuger.Log("_AddEventListener");
        // The group is created only once per open cycle, and OnClose nulls it so it is rebuilt.
        // The SetButton calls run on every open.
        if (null == _btnSet)
        {
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);
        }
        _btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "71", "RongYuJiangLi", _RewardBtnOnClick, 24, 1, true);
        _btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "72", "ChenJiu", _RankBtnOnClick, 24, 1, false); 
        _btnSet.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "10034", "ChaKanXinXi", _RankPlayerInfoButtonClick, 24, 1, false); 
        _btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", _OnBack, 24, 1, false);


        _socialNotify = _btnSet.GetButtonByPos(0).notifyLabel;
        _socialNotify.Init(0, null);
    }

    /// <summary>
    /// Any nonzero count shows a single notify mark, and zero clears it.
    /// </summary>
    private void _OnChanged(uint num)
    {
        if (num > 0)
        {
            _socialNotify.SetNotify(1);
        }
        else
        {
            _socialNotify.SetNotify(0);
        }
    }
    protected override void OnClose()
    {
        _rankComponent.SetVisible(false);
        NGUITools.Destroy(_btnSet.gameObject);
        _btnSet = null;
        base.OnClose();
    }
    /// <summary>
    /// Hides instead of closing, so this window stays open and FeatRewardWnd's back button can
    /// reactivate it. The reward window is reactivated if it is already open, otherwise it is
    /// opened on the top layer.
    /// </summary>
    private void _RewardBtnOnClick(GameObject go)
    {
        SetActive(false);
        if (GameApp.GetUIManager().GetWnd("FeatRewardWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("FeatRewardWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("FeatRewardWnd", true, true, eUILayer.MaxLayer);
        }

    }
    /// <summary>
    /// The rank component calls this when its list type changes: type 0 shows text key "78" on
    /// button 1, and any other type shows "72".
    /// </summary>
    private void _SetButtonText(byte type)
    {
        Debuger.Log("_SetButtonText:" + type);
        if (type == 0)
        {
            _btnSet.GetButtonByPos(1).SetButtonText("78");
        }
        else
        {
            _btnSet.GetButtonByPos(1).SetButtonText("72");
        }

    }
    private void _RankPlayerInfoButtonClick(GameObject go)
    {
        _rankComponent.ReqeustPlayerInfo();
    }
    private void _RankBtnOnClick(GameObject go)
    {
        _rankComponent.ReqeustList();
    }
    private void _OnGet(GameObject go)
    {
    }
    private void _OnBack(GameObject go)
    {
        CloseWnd();
        if (GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MonstersInfoWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("MonstersInfoWnd", true, true, eUILayer.MaxLayer);
        }
    }
    private void _Init()
    {
        // The lookup and callback wiring run only on the first open. Later opens reuse the same
        // component and callbacks, and because _AddEventListener runs first, the badge exists
        // before OnChanged can fire.
        if (null == _rankComponent)
        {
            _rankComponent = WndRootGameobject.transform.Find("ExploitInfoWnd/Anchor-Center/Rank").GetComponent<FeatRankComponent>();
            _rankComponent.Init();
            _rankComponent.OnTypeChange = _SetButtonText;
            _rankComponent.OnChanged = _OnChanged;
        }
    }

    private void AddReference()
    {


    }
}
