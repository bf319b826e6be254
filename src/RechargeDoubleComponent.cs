/*
 * Shows a double-diamond recharge offer and handles its button. InitView finds the labels, sprites
 * and button, and hooks OnClickBuy. SetData stores the activity type that InitData uses for the
 * description, and SetVisible(true) calls InitData. InitData and OnClickBuy make the same
 * three-way choice from the DoubleDiamond.Instance counts: GotCount below RechargeCount means a
 * claim is pending; otherwise RechargeCount below the configured day allows another recharge;
 * otherwise nothing is left. ShowReward opens the reward window with one entry for the configured
 * diamond amount. InitView must run before SetVisible(true), because the button branch writes to
 * labels and sprites without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class RechargeDoubleComponent : MonoBehaviour
{

	private UILabel mLabelRechargeNum;
	private UILabel mLabelRehcargeDesc;

	private UILabel mLabelButtonTips;
	private UISprite mSpriteButtonBack;
	private UISprite mSpriteButton;
	private GameObject mGoButton;

	/// <summary>
	/// Activity type that InitData passes to GetActInfoByActType to look up the description text.
	/// </summary>
	private int _type;
	public void SetData(int actID)
	{
		_type = actID;
		
	}
	
	public void SetVisible(bool visible)
	{
		if (visible)
		{
			InitData();
		}
	}


	public void InitView()
	{
		mLabelRechargeNum = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/Price/MoneyLabel").GetComponent<UILabel>();
        
		mLabelRehcargeDesc = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/Description/MoneyCaption").GetComponent<UILabel>();

		mLabelButtonTips = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/RechargeTips").GetComponent<UILabel>();

		mSpriteButton = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/StartButton/BuySprite").GetComponent<UISprite>();

		mSpriteButtonBack = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/StartButton/Background").GetComponent<UISprite>();

		mGoButton = transform.Find("Anchor-Center/Banner/RechargeDoubleTemplate/StartButton").gameObject;

		UIEventListener.Get(mGoButton).onClick = OnClickBuy;
	}

	public void InitData()
	{
		DBRecharegeData recharegeData = new DBRecharegeData();
		// The price comes from the recharge table row keyed by the configured buyID. If that row
		// is missing, the price label keeps its previous text.
		if (DBManager.GetDBRecharge().TryGetData((int)DoubleDiamond.Instance.DoubleDiamondConf.buyID, ref recharegeData))
		{
			if (mLabelRechargeNum != null)
			{
				mLabelRechargeNum.text = CommonFunc.GetMoneyFomat(recharegeData.RMB.ToString());
			}
        
		}

		DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);

		if (mLabelRehcargeDesc != null && actInfo != null)
		{
			mLabelRehcargeDesc.text = actInfo.actDesc;
		}

		// Example: RechargeCount 3 and GotCount 2 take the claim branch. GotCount 3 with day 7
		// takes the recharge branch. RechargeCount 7, GotCount 7 and day 7 fall through to the
		// last branch.
		if (DoubleDiamond.Instance.GotCount < DoubleDiamond.Instance.RechargeCount)
		{
			mLabelButtonTips.text = "can";
			mSpriteButton.spriteName = "lingqu";
			mSpriteButton.MakePixelPerfect();
        
			mSpriteButtonBack.spriteName = "AnNiu";
    
		}
		else if (DoubleDiamond.Instance.RechargeCount < DoubleDiamond.Instance.DoubleDiamondConf.day)
		{
			mLabelButtonTips.text = "charge";
			mSpriteButton.spriteName = "chongzhi";
			mSpriteButton.MakePixelPerfect();
        
		
			mSpriteButtonBack.spriteName = "AnNiu";
		}
		else
		{
			mLabelButtonTips.text = "not";
		mSpriteButton.spriteName = "yilingqu";
		mSpriteButton.MakePixelPerfect();
        
		mSpriteButtonBack.spriteName = "HuiAnNiu";
		}
	}

	public void OnClickBuy(GameObject go)
	{
		// Uses the same branch order as InitData, so the click follows the state the button shows
		// as long as the counts have not changed. A claim sends ReqDoubleDiamond and opens the
		// waiting window only if it is not already open.
		if (DoubleDiamond.Instance.GotCount < DoubleDiamond.Instance.RechargeCount)
		{
			GameApp.GetNetManager().ReqDoubleDiamond();
			WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if(wnd.IsClose()){
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			}
   
		}
		else if (DoubleDiamond.Instance.RechargeCount < DoubleDiamond.Instance.DoubleDiamondConf.day)
		{
			DBRecharegeData recharegeData = new DBRecharegeData();
			// Builds the recharge item from the same buyID table row, using the localized text of
			// the row's localID. If the row is missing, the click does nothing.
			if (DBManager.GetDBRecharge().TryGetData((int)DoubleDiamond.Instance.DoubleDiamondConf.buyID, ref recharegeData))
			{
				string desc = GameApp.GetLocalization().GetText("UILocal", recharegeData.localID);
				IOSRechargeItemData rd = new IOSRechargeItemData((int)recharegeData.Index, recharegeData.RMB.ToString(),
					recharegeData.Diamond.ToString(), recharegeData.plus.ToString(), desc, recharegeData.Icon);
        
				_RequestBuy(rd);
			}
		}
		else
		{
        
		}
	}

	//请求充值
	void _RequestBuy(IOSRechargeItemData data)
	{
		var serverID = LoginWnd.Instance.selectedServer.ToString();
		var serverName = DBManager.GetDBServer().GetServerNameByServerType((System.UInt32)LoginWnd.Instance.selectedServer);
		var LogicUserID = GameApp.Instance().UserID.ToString();
		var OpenID = GameApp.GetMainRole().UserID.ToString();
		var PlayerName = GameApp.GetMainRole().PlayerName.ToString();
		var RechargeCount = data.Index.ToString();
		// Fields are joined with '|' in a fixed order: server id, server name, logic user id,
		// main-role user id, player name, recharge index.
		var extra = serverID + "|" + serverName + "|" + LogicUserID + "|" + OpenID + "|" + PlayerName + "|" + RechargeCount;
        
		GameApp.GetMobAndroidMgr().Recharge(extra);
	}

	public void ShowReward()
	{
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		string title = GameApp.GetLocalization().GetText("UILocal", "50268");
		DBRecharegeData recharegeData = new DBRecharegeData();
		if (DBManager.GetDBRecharge().TryGetData((int)DoubleDiamond.Instance.DoubleDiamondConf.buyID, ref recharegeData))
		{
			DBRewardRuleItemData rewardData = new DBRewardRuleItemData();
			// A single reward entry of type 5 whose only parameter is the configured diamond
			// amount. It is shown only when the buyID row exists, but the window is opened either
			// way.
			rewardData.type = 5;
			rewardData.paramList.Add((int)DoubleDiamond.Instance.DoubleDiamondConf.diamond);
			List<DBRewardRuleItemData> itemList = new List<DBRewardRuleItemData>();
			itemList.Add(rewardData);
        
        

			ActiveRewardWnd.Instance.Show(title, itemList , ActiveRewardWnd.WinStyle.Blue);
		}
	}
}
