/*
 * Shows a share reward panel: the diamond amount and reward item from WeChatData, plus a pet model
 * placed under the model root. SetVisible(true) subscribes once to SDKData.OnChanged, creates the
 * model if none exists and fills both reward icons. Each change event closes the waiting window
 * and builds a reward list from its error code. Update applies a fixed layer to the model's
 * hierarchy every frame.
 */
using UnityEngine;

public class WXShareComponent : MonoBehaviour {
	
	public delegate void UintDelegate(uint data);
	public UintDelegate OnClick;
	GameObject _shareBtn;
	GameObject _target;
	Transform _modelRoot;
	/// <summary>
	/// Stays at 0 or 1, so the change handler is added at most once and removed only if it was
	/// added.
	/// </summary>
	int _regCount = 0;
	private CommIconControl _Icon;
	private CommIconControl _firstShareIcon;
	/// <summary>
	/// Uniform scale applied on all three axes of the model.
	/// </summary>
	float _modelHeight = 250.0f;
	// Use this for initialization
	public void Init () {
		_modelRoot = transform.Find("Anchor-Center/Model").transform;
		_shareBtn = transform.Find("StartButton").gameObject;
		_Icon = transform.Find("Anchor-Center/Reward").GetComponent<CommIconControl>();
		_Icon.Init ();
		_firstShareIcon = transform.Find("Anchor-Center/FirstShareReward").GetComponent<CommIconControl>();
		_firstShareIcon.Init ();
		UIEventListener.Get(_shareBtn).onClick = _ShareBtnOnClick;
	}

	void Update()
	{
		_SetModelLayer();
	}

	void _Bind()
	{
		// The diamond amount is wrapped in a diamond reward item for the first-share icon, while
		// the other icon takes the item data as it is.
		_SetMoney(DBManager.GetDBFileMerge().WeChatData.Money);
		_Icon.SetData(DBManager.GetDBFileMerge().WeChatData.Data);
	}

	public void RegDelegate()
	{
		SDKData.Instance().OnChanged += _OnChanged;
	}


	public void RemoveDelegate()
	{
		SDKData.Instance().OnChanged -= _OnChanged;
	}

	void _SetMoney(uint diamondCount)
	{
		DBRewardRuleItemData reward = new DBRewardRuleItemData();
		reward.type = (byte)RewardType.AT_DIAMOND;
		reward.paramList.Add((int)diamondCount);
		_firstShareIcon.SetData(reward);
	}

	void _OnChanged(uint errorcode,uint num)
	{
		_ShowSuccessMessage(errorcode);
	} 

	void _CloseWaitingWnd()
	{
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wnd.IsOpen())
		{
			wnd.CloseWnd();
		}
	}

	void _ShowSuccessMessage(uint errorcode)
	{
		_CloseWaitingWnd();
		// 奖励界面
		System.Collections.Generic.List<DBRewardRuleItemData> rewards = new System.Collections.Generic.List<DBRewardRuleItemData>();
		// Code 0 gives the diamonds and the item, code 1 gives the item only, and code 2 shows a
		// notice. Higher codes show nothing beyond closing the waiting window.
		if (errorcode == 0)
		{
			// 分享奖励，返回奖励的钻石数
			DBRewardRuleItemData item = new DBRewardRuleItemData();
			item.type = (byte)RewardType.AT_DIAMOND;
			item.paramList.Add((int)DBManager.GetDBFileMerge().WeChatData.Money);
			rewards.Add(item);
		}
		if (errorcode <= 1)
		{
			// 每日第一次成功分享奖励，返回奖励的一组物品
			DBRewardRuleItemData item = new DBRewardRuleItemData();
			item.type = DBManager.GetDBFileMerge().WeChatData.Data.type;
			// Copies every parameter except the last and then appends GetNum() in its place, so
			// [a, b, c] becomes [a, b, GetNum()]; an empty list yields only the amount.
			for (int i = 0; i < DBManager.GetDBFileMerge().WeChatData.Data.paramList.Count - 1; ++i)
			{
				item.paramList.Add(DBManager.GetDBFileMerge().WeChatData.Data.paramList[i]);
			}
			int amount = DBManager.GetDBFileMerge().WeChatData.Data.GetNum();
			item.paramList.Add(amount);
			rewards.Add(item);
		}
		if (rewards.Count > 0)
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
			string title = GameApp.GetLocalization().GetText("UILocal","50268");
			ActiveRewardWnd.Instance.Show(title,rewards,ActiveRewardWnd.WinStyle.Blue);
		}
		else if(errorcode == 2)
		{
			string notice = GameApp.GetLocalization().GetText("UILocal", "50426");
			GameApp.GetUIManager().PopNotifyMessageWnd(notice, true, null);
		}

	}

	void _ShareBtnOnClick(GameObject go)
	{
	}

	void _SetModel()
	{
		// The model is built once, and later SetVisible calls keep the existing instance.
		if (_target != null)
		{
			return;
		}
		int id = (int)DBManager.GetDBFileMerge().WeChatData.model;
		Pet pet = new Pet(id);
		pet.CreateInstance(GlobalSetting.Layer.NONE);
		if (pet.m_ObjInstance != null)
		{
			_target = pet.m_ObjInstance;
			// 调整缩放
			_target.transform.parent = _modelRoot;
			_target.transform.localScale = new Vector3(_modelHeight,_modelHeight,_modelHeight);
			_target.transform.localPosition = new Vector3(6,-230,300);
			_target.transform.localEulerAngles = new Vector3(0,0,0);
		}
		if (_target == null)
		{
			return;
		}
		// The layer is set at once so the model is correct before the first Update.
		Transform[] children = _target.GetComponentsInChildren<Transform>();
		foreach (Transform child in children) {
			child.gameObject.layer = 8;
		}
	}

	void _SetModelLayer()
	{
		if (_target != null)
		{
			// Reapplied each frame, so transforms that appear under the model after creation also
			// get the layer.
			Transform[] children = _target.GetComponentsInChildren<Transform>();
			foreach (Transform child in children) {
				child.gameObject.layer = 8;
			}
		}
	}

	public void SetVisible(bool isVisible)
	{
		// Subscription follows visibility, while model creation and binding run only when the
		// panel is shown.
		if (isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;
		}
		else if(!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}

		if (isVisible)
		{
			_SetModel();
			_Bind();
		}
	}
}
