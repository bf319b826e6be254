/*
 * Reward window opened from TowerRankWnd. On open it adds a back button and binds the reward
 * component under the prefab. It keeps that component's delegates registered only while the window
 * is shown, and its back button closes it and returns to TowerRankWnd.
 */
using UnityEngine;

public class TowerRankRewardWnd : BaseWnd
{
    TowerRankRewardComponent _rewardComponent;
    ButtonGroup _btnSet;

    public TowerRankRewardWnd()
    {

    }

    /// <summary>
    /// The button group and component are created on first use and reused later; the component must
    /// exist before RegDelegate.
    /// </summary>
    protected override void OnOpen()
    {
        _AddEventListener();
        _Init();

        _rewardComponent.RegDelegate();
    }

    /// <summary>
    /// Registers after showing and unregisters before hiding, so the handlers only run while the
    /// window is visible.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            _rewardComponent.RegDelegate();
        }
        else
        {
            _rewardComponent.RemoveDelegate();
            base.SetActive(bActive);
        }
    }

    void _AddEventListener()
    {
        if (null == _btnSet)
        {
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false); 
        }

        _btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", _OnBack, 24, 1, false);
    }

    protected override void OnClose()
    {
        _rewardComponent.RemoveDelegate();

        NGUITools.Destroy(_btnSet.gameObject);
        _btnSet = null;
    }

    void _OnGet(GameObject go)
    {
        _rewardComponent.RequestGet();
    }
    void _TestGot()
    {
        RoleTowerReward.Instance().SetGotStatus(1, true);
    }
    /// <summary>
    /// TowerRankWnd hides itself rather than closing when it opens this window, so it is usually
    /// still open and only needs reactivating.
    /// </summary>
    void _OnBack(GameObject go)
    {
        CloseWnd();
        if (GameApp.GetUIManager().GetWnd("TowerRankWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("TowerRankWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("TowerRankWnd", true, true, eUILayer.MaxLayer);
        }
    }

    void _Init()
    {
        if (null == _rewardComponent)
        {
            _rewardComponent = WndRootGameobject.transform.Find("ExploitInfoWnd/Anchor-Center/RankReward").GetComponent<TowerRankRewardComponent>();
            _rewardComponent.Init();
        }
    }

    void AddReference()
    {

    }
}
