/*
 * Shows a gold and a silver treasure template, passes their callbacks outward through the public
 * delegates, and sends purchase requests to the server. Init must run first, because it finds both
 * templates, wires them to the shared private handlers, and stores them under types 1 and 2.
 * SetVisible(true) subscribes to the main role and RoleMoonLightTreasure events and refreshes both
 * templates from the database. A buy request opens the waiting window before it sends the request,
 * and each response path (box count changed, error, rewards received) closes that window.
 */
using UnityEngine;
using System.Collections.Generic;


public class MoonLightTreasureComponent : MonoBehaviour
{
    /// <summary>
    /// Outward callbacks. Each private forwarder checks for null before calling, so any of these
    /// may stay unassigned.
    /// </summary>
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
	public UIDelegate.VoidDelegate DeleShowForIconClose;
	public UIDelegate.VoidDelegate DeleOpenRecharge;
	public UIDelegate.UintDelegate OnClick;

	private int _regCount;
	
	private MoonLightTreasureTemplate _goldTreasure;	
	private MoonLightTreasureTemplate _silverTreasure;	
	
	/// <summary>
	/// Maps treasure type to its template. Init stores only keys 1 and 2, the same ids used for the
	/// database lookups in _Bind.
	/// </summary>
	private Dictionary<uint, MoonLightTreasureTemplate> _dic = new Dictionary<uint, MoonLightTreasureTemplate>();
	
	public void Init()
	{
		_goldTreasure = transform.Find("Anchor-Center/Mainview/Panel/Gold").GetComponent<MoonLightTreasureTemplate>();
		_silverTreasure = transform.Find("Anchor-Center/Mainview/Panel/Silver").GetComponent<MoonLightTreasureTemplate>();
		// Both templates get the same handlers, so callers can only tell gold from silver by the
		// type or id passed along with each call.
		_silverTreasure.Init();		
        _silverTreasure.OnClick = _OnClick;
        _silverTreasure.DeleOpenRecharge = _CloseWin;
        _silverTreasure.DeleHiddenForIconOpen = _hideWhenIconShow;
        _silverTreasure.DeleShowForIconClose = _showWhenIconHidden;
		_silverTreasure.deleRequest = _RequestBuy;
		
		_goldTreasure.Init();
		_goldTreasure.OnClick = _OnClick;
		_goldTreasure.DeleOpenRecharge = _CloseWin;
		_goldTreasure.DeleHiddenForIconOpen = _hideWhenIconShow;
		_goldTreasure.DeleShowForIconClose = _showWhenIconHidden;
		_goldTreasure.deleRequest = _RequestBuy;
		
		_dic[1] = _goldTreasure;
		_dic[2] = _silverTreasure;		
	}	
	
	private void _Bind()
	{	
		DBMoonLightTreasureData gold = new DBMoonLightTreasureData();
		
		// If TryGetData finds no row, the template keeps whatever data it already showed.
		if(DBManager.GeDBMoonLightTreasure().TryGetData(1, ref gold))
		{
			_goldTreasure.SetData(gold);	
		}
		
		DBMoonLightTreasureData silver = new DBMoonLightTreasureData();
		if(DBManager.GeDBMoonLightTreasure().TryGetData(2, ref silver))
		{
			_silverTreasure.SetData(silver);
		}
		
		_SetMoney(GameApp.GetMainRole().DiamondNum);
	}
	
	public void Show()
	{
		_Bind();	
	}
	
	public void RegDelegate()
	{
		GameApp.GetMainRole().OnGoldBoxChanged += 	   _SetGoldNum;
		GameApp.GetMainRole().OnSilverBoxChanged  +=   _SetSilverNum;	
		RoleMoonLightTreasure.Instance().OnEnableChanged +=   _ResetEnableNum;
		RoleMoonLightTreasure.Instance().OnError += 		  _OnError;
		RoleMoonLightTreasure.Instance().OnSuccessMSG +=	_ShowGotMessage;

	}
	
	public void RemoveDelegate()
	{
		GameApp.GetMainRole().OnGoldBoxChanged -= 	   _SetGoldNum;
		GameApp.GetMainRole().OnSilverBoxChanged  -=   _SetSilverNum;
		RoleMoonLightTreasure.Instance().OnEnableChanged -= _ResetEnableNum;
		RoleMoonLightTreasure.Instance().OnError -= 		  _OnError;	
		RoleMoonLightTreasure.Instance().OnSuccessMSG -=	_ShowGotMessage;
	}
	
	private void _OnError(uint type, uint status)
	{	
		// Closes the waiting window before choosing the text, so a failed buy does not leave it
		// open.
		_CloseWaitingWnd();
		string word = string.Empty;
		switch(status)
		{
			case 161:
				word = GameApp.GetLocalization().GetText("UILocal", "50369");
				break;
			case 162:
				word = GameApp.GetLocalization().GetText("UILocal", "50370");
				break;
			case 163:
			    // Status 163 chooses its text by type: type 1 gets one text, and every other type
			    // gets the second.
			    if(type == 1)
				{
					word = GameApp.GetLocalization().GetText("UILocal", "50386");
				}
				else
				{
					word = GameApp.GetLocalization().GetText("UILocal", "50387");
				}
				break;
			case 11:
				// This case opens the recharge window with the same three forwarders the templates
				// use, then returns without popping a notice.
				GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
				
				return;
			case 98:
				word = GameApp.GetLocalization().GetText("UILocal", "50373");
				break;
		}
		
		GameApp.GetUIManager().PopNotifyMessageWnd(word,true);
	}
	
	private void _CloseWin()
	{
		if(null != DeleOpenRecharge)
		{
			DeleOpenRecharge();
		}
	}
	
	private void _hideWhenIconShow()
	{
		if(DeleHiddenForIconOpen != null)
		{
			DeleHiddenForIconOpen();
		}
	}
	
	private void _showWhenIconHidden()
	{
		if (DeleShowForIconClose != null)
		{
            DeleShowForIconClose();
		}
	}
	
	private void _OpenWaitingWnd()
	{
	}
	
	/// <summary>
	/// Closes the window only if it is open, so every response handler can call this without
	/// checking first.
	/// </summary>
	private void _CloseWaitingWnd()
	{
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			
		if(wnd.IsOpen())
			wnd.CloseWnd();
	}
	
	/// <summary>
	/// The open waiting window guards the request, so only one purchase is in flight. Any click
	/// while the window is open is dropped.
	/// </summary>
	public void _RequestBuy(uint type, uint num)
	{
		if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		    GameApp.GetNetManager().ReqBuyMoonBox(type, num);
		}
	}
	
	private void _SetMoney(int num)
	{
		
	}
	
	private void _SetGoldNum(int num)
	{		
		_CloseWaitingWnd();
	}

	private void _SetSilverNum(int num)
	{
		_CloseWaitingWnd();		
	}
	
	/// <summary>
	/// type must be 1 or 2, the only keys Init puts in _dic.
	/// </summary>
	private void _ResetEnableNum(uint type)
	{
		_dic[type].Reflesh();
	}
	
	private void _popSuccessBuyMsg(uint type)
	{
		// Types 1 and 2 each get their own text id, and any other type gets the third.
		string word = "0";
		if(type == 1)
		{
			word = "50378";
		}
		else if(type == 2)
		{
			word = "50379";
		}
		else
		{
			word = "50380";
		}
		
		string msg = GameApp.GetLocalization().GetText("UILocal", word);
		GameApp.GetUIManager().PopNotifyMessageWnd(msg, true);
	}

    public void SetVisible(bool isVisible)
    {
		// _regCount stays 0 or 1, so handlers are never added twice. Only a hide made while
		// registered unregisters; SetVisible(true) again keeps the handlers.
		if(isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;	
		}
		else if (!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}
		
        if (isVisible) 
        {
			_Bind();       
        }
    }
	
	private void _OnClick(uint id)
	{
		if(null != OnClick)
		{
			OnClick(id);
		}
	}
	
	private void _ShowGotMessage(List<DBRewardRuleItemData> rewards)
	{
		_CloseWaitingWnd();
		
		// The reward window opens on every success, but it is filled and shown only when the list
		// has at least one reward.
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "MoonLightTreasureWnd", true, true, eUILayer.MaxLayer);
		
		if(rewards.Count > 0)
		{
			string title = GameApp.GetLocalization().GetText("UILocal", "50368");
			
			ActiveRewardWnd.Instance.Show(title, rewards, ActiveRewardWnd.WinStyle.Blue);
		}
	}
}
