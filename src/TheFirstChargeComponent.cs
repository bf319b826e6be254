/*
 * Runs the first-charge panel. Init wires the recharge button, fills the reward row from reward
 * rule entry 0 and writes five fixed price labels. SetVisible subscribes to RoleFirstCharge's
 * events once, spawns the display model on the first show and refreshes the reward row. Server
 * replies close the waiting window, refresh the row, and then either open the reward popup or show
 * a notice. Recharge requests from the reward row go out through OnRechargeClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheFirstChargeComponent : MonoBehaviour 
{
	public UIDelegate.VoidDelegate OnRechargeClick;

	private TheFirstChargeRewardTemplate _reward;
	
	private Transform _modelRoot;
	private GameObject _target;
	
	private float _modelHeight = 252.0f;
	private GameObject _goRecharge;
	
	/// <summary>
	/// Holds 0 or 1 and guards against attaching the two RoleFirstCharge handlers twice.
	/// </summary>
	private int _regCount = 0;
	
	private List<int> _prices = new List<int>();
	private UILabel _priceLabel1;
	private UILabel _priceLabel2;
	private UILabel _priceLabel3;
	private UILabel _priceLabel4;
	private UILabel _priceLabel5;

	public void Init()
	{
		_modelRoot = this.transform.Find("Anchor-Center/Model").transform;
		_goRecharge = this.transform.Find("StartButton").gameObject;
		UIEventListener.Get(_goRecharge).onClick = _BtnGoRechargeOnClick;

		_reward = this.transform.Find("Anchor-Center/TheFirstChargeTemplate").GetComponent<TheFirstChargeRewardTemplate>();
		_reward.Init();
		DBRewardRuleData data = new DBRewardRuleData();
		// If rule 0 is missing, the reward row is left without data and its recharge callback is
		// not wired.
		if(DBRewrdClass.Instance().TryGetData(0, ref data))
		{
			_reward.SetData(data);
			_reward.OnRechargeClick = _GoRecharge;
		}
		_InitPricesLabels();
		// The start button always ends up hidden here.
		_SetVisible();
		_BindPrices();
	}

	private void _SetVisible()
	{
		bool isactive3 = !(RoleFirstCharge.Instance().IsClosed() || RoleFirstCharge.Instance().IsEnable());
		NGUITools.SetActive(_goRecharge.gameObject, false);
	}
	
	public void SetVisible( bool isVisible )
	{
		if (isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;
		}
		else if (!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}
		
		// 立即刷新一次
		if( isVisible)
		{
			// _SetModel returns early once a model exists, so later shows reuse it.
			_SetModel();
			_reward.Reflesh();
		}
	}

	public void RegDelegate()
	{
		RoleFirstCharge.Instance().OnChange += _OnChanged;
		RoleFirstCharge.Instance().OnCallBack += _OnCallBack;
	}
	
	public void RemoveDelegate()
	{
		RoleFirstCharge.Instance().OnChange -= _OnChanged;
		RoleFirstCharge.Instance().OnCallBack -= _OnCallBack;
	}

	private void _OnChanged(byte status)
	{
		_reward.Reflesh();
	}
	
	/// <summary>
	/// The waiting window is closed and the row refreshed before the status is examined, so the
	/// button reflects the new state whatever the result. Status 0 opens the reward popup, 1 and 2
	/// show the same notice, and any other value shows nothing.
	/// </summary>
	private void _OnCallBack(byte status)
	{
		_CloseWaitingWnd();
		string resultStr = string.Empty;
		_reward.Reflesh();
		switch(status)
		{
			case 0:
			{	
				_ShowSuccessMessage();
				break;
			}
			case 1:
			{
				resultStr = GameApp.GetLocalization().GetText("UILocal","50192");
				GameApp.GetUIManager().PopNotifyMessageWnd(resultStr, true, null);
				break;
			}
			case 2:
			{
				resultStr = GameApp.GetLocalization().GetText("UILocal","50192");
				GameApp.GetUIManager().PopNotifyMessageWnd(resultStr, true, null);
				break;
			}
		}
	}


	private void _ShowSuccessMessage()
	{
		// The reward window opens before the rule lookup, so it opens even when rule 0 is missing.
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		DBRewardRuleData data = new DBRewardRuleData();
		if(DBRewrdClass.Instance().TryGetData(0, ref data))
		{
			string title = GameApp.GetLocalization().GetText("UILocal","50268");
			ActiveRewardWnd.Instance.Show(title,data.ruleList,ActiveRewardWnd.WinStyle.Blue);
		}
	}


	private void _CloseWaitingWnd()
	{
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if(wnd.IsOpen()) 
		{
			wnd.CloseWnd();
		}
	}



	private void _SetModel()
	{
		// The model is built once; later calls keep the existing one.
		if(null != _target) return;
		Pet atkPet = new Pet( 101401, 0 );
		atkPet.CreateInstance( GlobalSetting.Layer.NONE );
		if( null != atkPet.m_ObjInstance )
		{
			_target = atkPet.m_ObjInstance;
			_target.transform.parent = _modelRoot;
			_target.transform.localScale = new Vector3(_modelHeight,_modelHeight,_modelHeight);
			_target.transform.localPosition = new Vector3(6.0f,-114.0f,40.0f);
			_target.transform.localEulerAngles = new Vector3(0.0f,330.0f,0.0f);

			// GetComponentsInChildren includes the root, so every transform of the model is moved
			// to layer 8.
			Transform[] ts = _target.GetComponentsInChildren<Transform>();
			foreach (Transform t in ts)
			{
				t.gameObject.layer = 8;
			}
		}
	}
	
	/// <summary>
	/// Concatenates the same localized text once per reward rule entry, e.g. three rules give that
	/// text three times.
	/// </summary>
	private void _GetRewardNum(ref string resultStr)
	{
		string rewardsText = string.Empty;
		for(int index = 0; index < _reward.Data.ruleList.Count; ++index)
		{
			string rewardText = GameApp.GetLocalization().GetText("UILocal","50153");
			rewardsText += rewardText;
		}
		resultStr = rewardsText;
	}
	
	private void _GoRecharge()
	{
		if (OnRechargeClick != null) OnRechargeClick();
	}
	
	private void _BtnGoRechargeOnClick( GameObject go )
	{
		_GoRecharge();
	}

	private void _BindPrices()
	{
		// Cleared first so repeated calls keep exactly five entries, with indexes 0 to 4 matching
		// the five labels.
		_prices.Clear();
		_prices.Add(50);
		_prices.Add(100);
		_prices.Add(200);
		_prices.Add(500);
		_prices.Add(1000);
		_priceLabel1.text = _prices[0].ToString();
		_priceLabel2.text = _prices[1].ToString();
		_priceLabel3.text = _prices[2].ToString();
		_priceLabel4.text = _prices[3].ToString();
		_priceLabel5.text = _prices[4].ToString();
	}

	private void _InitPricesLabels()
	{

		_priceLabel1 = transform.Find("FirstChargeDoubleRewards/Label3").GetComponent<UILabel>();
		_priceLabel2 = transform.Find("FirstChargeDoubleRewards/Label4").GetComponent<UILabel>();
		_priceLabel3 = transform.Find("FirstChargeDoubleRewards/Label5").GetComponent<UILabel>();
		_priceLabel4 = transform.Find("FirstChargeDoubleRewards/Label6").GetComponent<UILabel>();
		// The labels map to the prices in order; the fifth one is found at Label8.
		_priceLabel5 = transform.Find("FirstChargeDoubleRewards/Label8").GetComponent<UILabel>();
	}
}
