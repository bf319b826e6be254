/*
 * Reward screen window that shows a rank reward component under its root and a single back button.
 * It is reached from FeatRankWnd, which hides itself rather than closing. The back button closes
 * this window and reactivates the rank window if it is still open, or opens it otherwise. The
 * button group is rebuilt on each open and destroyed on close.
 */
using UnityEngine;
using ProtoBuf;

public class FeatRewardWnd : BaseWnd

{

    private FeatRankRewardComponent     _rewardComponent;
    private ButtonGroup                 _btnSet;

    public FeatRewardWnd()
    {

    }

    protected override void OnOpen()
    {
        _AddEventListener();
        _Init();
        _rewardComponent.SetVisible(true);
    }
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            _rewardComponent.SetVisible(true);
        }
        else
        {
            _rewardComponent.SetVisible(false);
            base.SetActive(bActive);
        }
    }

    private void _AddEventListener()
    {
        // Only position 4, the back button, is set on this screen.
        if (null == _btnSet)
        {
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);
        }
        _btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", _OnBack, 24, 1, false);
    }

    protected override void OnClose()
    {
        _rewardComponent.SetVisible(false);
        NGUITools.Destroy(_btnSet.gameObject);
        _btnSet = null;
    }
    private void _OnGet(GameObject go)
    {
        _rewardComponent.RequestGet();
    }
    /// <summary>
    /// Reactivates FeatRankWnd when it is still open, since that window only hid itself when
    /// leaving for this screen.
    /// </summary>
    private void _OnBack(GameObject go)
    {
        CloseWndOnlyForDelay();
        if (GameApp.GetUIManager().GetWnd("FeatRankWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("FeatRankWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("FeatRankWnd", true, true, eUILayer.MaxLayer);
        }
    }
    private void _Init()
    {
        if (null == _rewardComponent)
        {
            _rewardComponent = WndRootGameobject.transform.Find("ExploitInfoWnd/Anchor-Center/RankReward").GetComponent<FeatRankRewardComponent>();
            _rewardComponent.Init();
        }
    }

    private void AddReference()
    {


    }
}
