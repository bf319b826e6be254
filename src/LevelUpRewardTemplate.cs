/*
 * Builds one row of the level-up reward list. SetRewardInfo stores the level and activity id,
 * clones the icon template once per award at spaceX steps, and sets the button from
 * RoleLevelUpReward's state for that level. A click sends the claim with the id as a byte.
 * ConfirmReward closes the waiting window, shows the collected awards and disables the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpRewardTemplate : MonoBehaviour
{
	public delegate void deleIconOnClick(uint id);

    public deleIconOnClick OnIconClick;

	public UILabel lblLv;
	public GameObject goButtonGet;
	public UISprite sprtButtonBack;
	public UILabel lblButtonText;

	public DailySignInReardIconTemplate lvUpRewardItemTemplate;

	int level;
	int awardId;
	//activity base id
	int id;

	bool _isEnable = false;

	/// <summary>
	/// Horizontal gap between icons. Position 2 sits 180 units right of the template.
	/// </summary>
	int spaceX = 90;

	List<DBRewardRuleItemData> _list = new List<DBRewardRuleItemData>();

	void Start()
	{
		lvUpRewardItemTemplate.gameObject.SetActive(false);

		UIEventListener.Get(goButtonGet).onClick += OnButtonGetClicked;
    }

	/// <summary>
	/// Places a clone at rewardPos * spaceX with null data. Only the TAward overload records the
	/// item in _list and forwards icon clicks.
	/// </summary>
	void AddReward(int rewardPos, RewardType type, int rewardNum)
	{
		Vector3 pos = lvUpRewardItemTemplate.transform.localPosition;
		pos.x += rewardPos * spaceX;
		var reward = NGUITools.AddChild(gameObject, lvUpRewardItemTemplate.gameObject).GetComponent<DailySignInReardIconTemplate>();
		reward.Init();
		reward.SetData(null);

		reward.transform.localPosition = pos;
    }

	void _AddReward(int rewardPos, DBRewardRuleItemData data)
	{
		Vector3 pos = lvUpRewardItemTemplate.transform.localPosition;
		pos.x += rewardPos * spaceX;
		var reward = NGUITools.AddChild(gameObject, lvUpRewardItemTemplate.gameObject).GetComponent<DailySignInReardIconTemplate>();
		reward.Init();
		reward.SetData(data, string.Empty);

		reward.transform.localPosition = pos;
	}
	void _AddReward(int rewardPos , TAward award)
	{
		DBRewardRuleItemData r_item = _tAwardToDBRewardRuleItemData(award);
		Vector3 pos = lvUpRewardItemTemplate.transform.localPosition;
		pos.x += rewardPos * spaceX;
		var reward = NGUITools.AddChild(gameObject, lvUpRewardItemTemplate.gameObject).GetComponent<DailySignInReardIconTemplate>();
		reward.Init();
		reward.SetData(r_item, string.Empty);
		reward.OnClick = _OnClick;

		reward.transform.localPosition = pos;
		_list.Add(r_item);
	}

	/// <summary>
	/// Drops any param that is 0 or less, so paramList holds only the positive ones in order. For
	/// example, params 5, 0, 10 become [5, 10].
	/// </summary>
	private DBRewardRuleItemData _tAwardToDBRewardRuleItemData(TAward data)
	{
		DBRewardRuleItemData rewardItem = new DBRewardRuleItemData();
		rewardItem.type = (byte)data.m_nType;
		if (data.m_nParam1 > 0)
			rewardItem.paramList.Add((int)data.m_nParam1);
		if (data.m_nParam2 > 0)
			rewardItem.paramList.Add((int)data.m_nParam2);
		if (data.m_nParam3 > 0)
			rewardItem.paramList.Add((int)data.m_nParam3);
		return rewardItem;
	}

	/// <summary>
	/// Sets the reward info.
	/// </summary>
	public void SetRewardInfo(int lv, TAward[] award,int id)
	{
		level = lv;
		this.id = id;
		if (award != null)
		{
			for (int i = 0; i < award.Length; i++)
			{
				_AddReward(i, award[i]);
			}
		}
		SetRewardState(RoleLevelUpReward.Instance().GetLevelAwardState(lv));
	}

	private void _OnClick(uint id)
    {
		if (OnIconClick != null)
        {
			OnIconClick(id);
		}
	}

	public bool IsEnable()
	{
		return _isEnable;
	}

	/// <summary>
	/// Gives three outcomes: claimable with the level reached, which is red and clickable;
	/// claimable but role level below the row level, which is disabled with other text; or not
	/// claimable, which is disabled. _isEnable keeps the final value, which the list reads to pick
	/// a focus row.
	/// </summary>
	void SetRewardState(bool isEnable)
	{
        if (isEnable)
        {
            lblButtonText.text = GameApp.GetLocalization().GetText("UILocal", "74");

			if(GameApp.GetMainRole().Level < level)
            {
                isEnable = false;
                lblButtonText.text = GameApp.GetLocalization().GetText("UILocal", "40061");
            }
        }
        else
        {
            lblButtonText.text = GameApp.GetLocalization().GetText("UILocal", "50100");
        }
		_isEnable = isEnable;
		sprtButtonBack.spriteName = isEnable ? "hongseanniu" : "quseanniu";
		goButtonGet.collider.enabled = isEnable;
		goButtonGet.GetComponent<UIButton>().enabled = isEnable;
		sprtButtonBack.color = Color.white;
    }

    void OnButtonGetClicked(GameObject go)
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            // The activity id is sent as a byte, so only values 0 to 255 arrive unchanged.
            GameApp.GetNetManager().SendReqDoActLevelAward((byte)id);
        }
    }

	/// <summary>
	/// Claim reply: closes the waiting window, shows the awards gathered in _list and locks the
	/// button as claimed.
	/// </summary>
	public void ConfirmReward()
    {
        WaitingWnd Wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (Wnd.IsOpen())
        {
            Wnd.CloseWnd();
        }
		_ShowSuccessMessage();
        SetRewardState(false);
    }

	private void _ShowSuccessMessage()
	{
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		string title = GameApp.GetLocalization().GetText("UILocal", "50268");
		ActiveRewardWnd.Instance.Show(title, _list, ActiveRewardWnd.WinStyle.Blue);
	}
}
