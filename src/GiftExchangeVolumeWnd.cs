/*
 * Drives the gift-code redemption window. On open it points the code panel's cancel button and the
 * title shade at one close handler, shows the code panel with the reward panel hidden, and
 * subscribes to the RoleGiftCode singleton's error and success events. A success closes any
 * waiting window, opens ActiveRewardWnd with the returned rewards, unsubscribes and closes this
 * window. An error closes the waiting window and pops a localized message chosen by status code,
 * and this window stays open for another try.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 礼包兑换窗口
/// </summary>
public class GiftExchangeVolumeWnd : BaseWnd {

	private GiftExchangeCodeComponent _codecomponent;
	private GiftExchangeRewardComponent _codeRewardComponent;
	private GameObject _zhezhao;

	/// <summary>
	/// Error and success handlers are registered on open and removed by _Close and _OnSuccess, so any
	/// other close path leaves them attached.
	/// </summary>
	protected override void OnOpen()
	{
		AddReference();
		RegDelegate();
	}

	protected override void OnClose()
	{
		// References are dropped on close, so AddReference looks them up again on the next open.
		_codecomponent =null;
		_codeRewardComponent =null;
		_zhezhao =null;
		base.OnClose();
	}

	private void AddReference()
	{
		_codecomponent =WndRootGameobject.transform.Find("Anchor-Code").GetComponent<GiftExchangeCodeComponent>();
		_codecomponent.CancelBtnOnClick =_Close;
		_codecomponent.Init();
		_codeRewardComponent =WndRootGameobject.transform.Find("Anchor-Reward").GetComponent<GiftExchangeRewardComponent>();
		_zhezhao =WndRootGameobject.transform.Find ("WndTitle/Shade").gameObject;
		UIEventListener.Get(_zhezhao).onClick =_Close;
		NGUITools.SetActive(_codeRewardComponent.gameObject,false);
		NGUITools.SetActive(_codecomponent.gameObject, true);
	}

	public void RegDelegate()
	{
		RoleGiftCode.Instance().OnError += _OnError;
		RoleGiftCode.Instance().OnSuccess += _OnSuccess;
	}
	
	public void RemoveDelegate()
	{
		RoleGiftCode.Instance().OnError -= _OnError;
		RoleGiftCode.Instance().OnSuccess -= _OnSuccess;
	}

	private void _Close(GameObject go)
	{
		RemoveDelegate();
		CloseWnd();
	}

	private void _OnSuccess(List<DBRewardRuleItemData> list)
	{
		NGUITools.SetActive(_codeRewardComponent.gameObject,true);
		NGUITools.SetActive(_codecomponent.gameObject, false);
		_ShowSuccessMessage(list);
		// Unsubscribing before CloseWnd matters because OnClose nulls the component fields these
		// handlers use.
		RemoveDelegate();
		CloseWnd();
	}

	private void _ShowSuccessMessage(List<DBRewardRuleItemData> list)
	{	
		_CloseWaitingWnd ();
		Debuger.Log ("_ShowSuccessMessage:"+list);
		// The reward window opens on the top layer with this window named as its caller, and is
		// then filled with the localized title and the reward list.
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd","GiftExchangeVolumeWnd",true, true, eUILayer.MaxLayer);
		string title = GameApp.GetLocalization().GetText("UILocal", "50389");
		ActiveRewardWnd.Instance.Show(title, list,ActiveRewardWnd.WinStyle.Blue);
	}

	private void _CloseWaitingWnd()
	{
		// This assumes the waiting window is registered with the UI manager; it is closed only if
		// it is currently open.
		WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if(waitWnd.IsOpen())
		{
			waitWnd.CloseWnd();
		}
	}

    private void _OnError(uint status)
	{
		GameApp.GetUIManager().CloseWnd("WaitingWnd");
		Debuger.Log("_CallBack:"+status.ToString());
		// A status not listed below leaves the text empty, and the notify window is still popped
		// with that empty text.
		string text =string.Empty;
		switch(status)
		{
		    case 138://激活码错误
			    text = GameApp.GetLocalization().GetText("UILocal", "50273");
			    break;
		    case 139://激活码已经被使用
			    text = GameApp.GetLocalization().GetText("UILocal", "50271");
			    break;
		    case 140://激活码数量到达上线
			    text = GameApp.GetLocalization().GetText("UILocal", "50270");
			    break;
		    case 141://激活码已经过期
			    text = GameApp.GetLocalization().GetText("UILocal", "50272");
			    break;
		    case 166://物品栏已经满了
			    text = GameApp.GetLocalization().GetText("UILocal", "50388");
			    break;
			case 270:
				text = GameApp.GetLocalization().GetText("UILocal", "60086");
				break;
			case 271:
				text = GameApp.GetLocalization().GetText("UILocal", "60087");
				break;
		}		
		GameApp.GetUIManager().PopNotifyMessageWnd(text, true, null);
	}
}
