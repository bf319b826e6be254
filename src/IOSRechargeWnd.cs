/*
 * Runs a recharge window that wraps an APPRechargeComponent with a two-button bar and switches
 * background music as the window shows and hides. OnOpen builds its references through
 * AddReference and then activates the window. OnClose tears the button bar down. The component's
 * WinClose hook starts a config request, and the OnChanged callback it registers reopens
 * ActivitiesWnd on the month card page. The back and VIP buttons route to other windows using
 * OpenerWndName and the shared BaseWnd.sLastOpenWndName, which this class both reads and writes.
 */
using System;

using UnityEngine;

public class IOSRechargeWnd : BaseWnd
{
	public enum RechargeType
	{
		IOSRecharge = 0,
		SDKRecharge,
	};
	private RechargeType _type;

	private APPRechargeComponent _iosRechargeComponent;

	private ButtonGroup _btnSet;

	public IOSRechargeWnd()
	{
	}

	protected override void OnOpen()
	{
		AddReference();

		SetActive(true);
		GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
	}

	/// <summary>
	/// When showing, the base window activates before the component. When hiding, the order is
	/// reversed and the activities OnChanged hook is also cleared, so a pending config response no
	/// longer runs _OpenWnd from this window.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		if (true == bActive)
		{
			GameApp.GetAudioManager().PlayBackgroundMusic("Slots");

			base.SetActive(bActive);
			_iosRechargeComponent.SetVisible(bActive);
		}
		else
		{
            DBActivitiesBaseData.Instance().OnChanged = null;

			_iosRechargeComponent.SetVisible(bActive);
			GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
			base.SetActive(bActive);
		}
	}
	
	private void _HideChild()
	{
		bool IsOpen = false;

		_iosRechargeComponent.SetVisible(IsOpen);
	}

	/// <summary>
	/// Does the same cleanup as hiding and also destroys the button bar. Nulling _btnSet makes the
	/// next AddReference build a fresh bar.
	/// </summary>
	protected override void OnClose()
	{
        DBActivitiesBaseData.Instance().OnChanged = null;

		GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");

		_HideChild();

		UnityEngine.Object.Destroy(_btnSet.gameObject);
		_btnSet = null;

		base.OnClose();
	}
	
	/// <summary>
	/// The type reaches the component only if AddReference has already found it. AddReference
	/// itself never forwards _type.
	/// </summary>
	public void SetType(RechargeType type)
	{
		_type = type;

		if (null != _iosRechargeComponent)
		{
			_iosRechargeComponent.SetType(_type);
		}
	}

	/// <summary>
	/// The waiting window's close callback is replaced with CallBackIAPVerify. The diamond display
	/// refreshes only for a positive amount; zero or a negative amount leaves it as it is.
	/// </summary>
	public void OnIAPVerify(int iYuanBao)
	{
		WaitingWnd waitingWnd = (GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd);
		waitingWnd.OnReceiveClose();
		waitingWnd.SetCallback(CallBackIAPVerify);

		if (iYuanBao > 0)
		{
			UpdateYuanBao();
		}
	}

	public void UpdateVIPProgressBar()
	{

	}

	private void CallBackIAPVerify()
	{
		GameApp.GetUIManager().PopNotifyMessageWnd("153", true);
	}

	public void UpdateYuanBao()
	{
		_iosRechargeComponent.UpdateYuanBao(GameApp.GetMainRole().DiamondNum);
	}


	private void _CloseWaitingWnd()
	{
		WaitingWnd waitingWnd = (GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd);
		
		if (true == waitingWnd.IsOpen())
		{
			waitingWnd.CloseWnd();
		}
	}
#region ActivitiesWnd
	/// <summary>
	/// Runs as the OnChanged callback registered in _CloseWndForActivities. ActivitiesWnd's return
	/// target falls back in order: this window's opener, then sLastOpenWndName, then "HUDWnd". Only
	/// an explicit opener is written back into sLastOpenWndName. Both branches end on the month
	/// card page.
	/// </summary>
	private void _OpenWnd()
	{
        string openerWndName = OpenerWndName;

		_CloseWaitingWnd();
		this.CloseWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;

		if (GameApp.GetUIManager().GetWnd("ActivitiesWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("ActivitiesWnd").SetActive(true);
			ActivitiesWnd.Instance.GoToWnd(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard);
		}
		else
		{
            if (false == string.IsNullOrEmpty(openerWndName))
            {
                GameApp.GetUIManager().OpenWnd("ActivitiesWnd", openerWndName, true, true, eUILayer.MaxLayer);

                BaseWnd.sLastOpenWndName = openerWndName;
            }
            else
            {
                if (false == string.IsNullOrEmpty(BaseWnd.sLastOpenWndName))
                {
                    GameApp.GetUIManager().OpenWnd("ActivitiesWnd", BaseWnd.sLastOpenWndName, true, true, eUILayer.MaxLayer);
                }
                else
                {
                    GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
                }
            }
			ActivitiesWnd.Instance.GoToWnd(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard);
		}
	}

	/// <summary>
	/// Installed as the component's WinClose. If the waiting window is already open, no request is
	/// sent, but the OnChanged callback is still replaced.
	/// </summary>
	private void _CloseWndForActivities(GameObject go)
	{
        DBActivitiesBaseData.Instance().OnChanged = _OpenWnd;

		if (false == GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			GameApp.GetNetManager().ReqActConfigs(DBActivitiesBaseData.Instance().ActConfigVersion);
		}
	}
#endregion
	
	/// <summary>
	/// The button bar is created once and kept across opens until OnClose destroys it. The button
	/// setup, the component lookup and Init run on every open.
	/// </summary>
	private void AddReference()
	{
		if (null == _btnSet)
		{
			_btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			_btnSet.SetDraggable(false);
		}

		_btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBPT_Left, ButtonGroup.ButtonColor.eBC_RED, "50106", "VIP", OnButtonVIPClicked);
		_btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBPT_Right, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnBack);
		_btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBPT_Right).SetClickedSound("1");

		_iosRechargeComponent = WndRootGameobject.transform.Find("MainView").GetComponent<APPRechargeComponent>();
		_iosRechargeComponent.Init();

		UILabel goldLabel = WndRootGameobject.transform.Find("Anchor_Top/JinBi/Value").gameObject.GetComponent<UILabel>();
		UILabel moneyLabel = WndRootGameobject.transform.Find("Anchor_Top/YuanBao/Value").gameObject.GetComponent<UILabel>();
		_iosRechargeComponent.SetGoldLabel(goldLabel);
		_iosRechargeComponent.SetMoneyLabel(moneyLabel);
		//设置显示下方看得的文字
		_iosRechargeComponent.SetRechargeRewardsDescription();

		_iosRechargeComponent.WinClose = _CloseWndForActivities;
	}
	
	/// <summary>
	/// Restores the opener, or HUDWnd when there is none. It then clears the shared last-window
	/// name so later fallbacks such as the one in _OpenWnd do not reuse it.
	/// </summary>
	private void _OpenWin()
	{
        string openerWndName = OpenerWndName;

        if (false == string.IsNullOrEmpty(openerWndName))
        {
            _SetWndActive(openerWndName);
        }
		else
		{
			_SetWndActive("HUDWnd");
		}

        BaseWnd.sLastOpenWndName = string.Empty;
	}
	
	/// <summary>
	/// Reactivates a window that is open but hidden, and otherwise opens it. An empty name does
	/// nothing.
	/// </summary>
	private void _SetWndActive(string winName)
	{
        if (false == string.IsNullOrEmpty(winName))
        {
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
	
	/// <summary>
	/// The checks run in order and the first match returns. A PushMapWnd opener is restored. In
	/// DreamLand, only a MenuWnd opener is reopened, and the window always closes. With a login
	/// scene present outside LobbyScene, all windows close and the lobby loads. A PushMapWnd that
	/// is open but inactive triggers a delayed close. Otherwise the opener or HUDWnd is restored.
	/// </summary>
	private void OnBack(GameObject go)
	{
		if (OpenerWndName == "PushMapWnd")
		{
			_OpenWin() ;
			this.CloseWnd() ;
			return;
		}

		if (DreamLandData.Instance().IsInDreamLand)
		{
			Debuger.Log("OpenerWnd:" + OpenerWndName);
			if(OpenerWndName == "MenuWnd")
				_OpenWin() ;
			this.CloseWnd() ;
			return ;
		}

		LoginScene login = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
		if (null != login && "LobbyScene" != GameApp.GetScenesManager().CurrentSceneName)
		{
			GameApp.GetUIManager().CloseAllWnd();
			login.GoSubScene("LobbyScene", PreviousSceneEnum.eLogin3D);
			return;
		}

		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() == true && 
			GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy == false)
		{
			CloseWndOnlyForDelay();
			return;
		}
		_OpenWin();
		this.CloseWnd();
	}
	
	private void OnButtonVIPClicked(GameObject go)
	{
		_CloseWin();
	}

	/// <summary>
	/// When VIPWnd opened this window, VIPWnd is brought back and this window closes. Otherwise
	/// this window is only deactivated and stays open. It is recorded in sLastOpenWndName, and
	/// VIPWnd opens with it as the opener.
	/// </summary>
	private void _CloseWin()
	{
        if (false == string.IsNullOrEmpty(OpenerWndName))
        {
            if (OpenerWndName == "VIPWnd")
            {
                _OpenVIPWnd();
                this.CloseWnd();
            }
            else
            {
                if (this.IsOpen())
                {
                    SetActive(false);
                }
                _OpenVIPWnd();
                BaseWnd.sLastOpenWndName = "IOSRechargeWnd";
            }
        }
        else
        {
            if (this.IsOpen())
            {
                SetActive(false);
            }
            _OpenVIPWnd();
            BaseWnd.sLastOpenWndName = "IOSRechargeWnd";
        }
    }

	/// <summary>
	/// A VIPWnd that is already open is reactivated rather than reopened, so it keeps its earlier
	/// opener.
	/// </summary>
	private void _OpenVIPWnd()
	{
		if (GameApp.GetUIManager().GetWnd("VIPWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("VIPWnd").SetActive(true);
		}
		else
		{
			GameApp.GetUIManager().OpenWnd("VIPWnd", "IOSRechargeWnd", true, true, eUILayer.MaxLayer);
		}
	}
}
