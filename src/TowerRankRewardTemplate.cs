using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One reward tier row: a rank range icon and up to RewardList.Count reward icons.
/// </summary>
public class TowerRankRewardTemplate : MonoBehaviour
{
	#region Member Variable
	private RankIconTemplate _icon;

	public List<IconTemplate> RewardList = new List<IconTemplate>();

	/// <summary>
	/// Gets the data.
	/// </summary>
	/// <value>The data.</value>
	public DBToTowerRewardItemData Data { get { return _data; } }
	private DBToTowerRewardItemData _data;
	#endregion
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		_icon = transform.Find("NameTemplate").GetComponent<RankIconTemplate>();
		_icon.Init();
		SetSelected(true);
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(DBToTowerRewardItemData data)
	{
		_data = data;
		_BindItem();
	}

	#region Private function
	void _BindItem()
	{
		// Placing and bottom give the upper and lower bound of the rank range.
		_icon.SetInfo(_data.Placing, _data.bottom);
		int oldCount = RewardList.Count;
		int newCount = _data.RewardList.Count;
		// Rewards beyond the number of icon slots are dropped without showing.
		for (int i = 0; i < _data.RewardList.Count; ++i)
		{
			if (RewardList.Count > i)
			{
				RewardList[i].Init();
				RewardList[i].SetData(_data.RewardList[i], string.Empty);
			}
		}
		// Slots left over from the previous data are reset with null so stale rewards don't
		// remain.
		int itemNeedDefault = oldCount - newCount;
		if (itemNeedDefault > 0)
		{
			for (int i = newCount; i < oldCount; ++i)
			{
				RewardList[i].Init();
				RewardList[i].SetData(null, string.Empty);
			}
		}
	}
	#endregion
	/// <summary>
	/// Sets the selected.
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	public void SetSelected(bool isSelected)
	{
	}

	/// <summary>
	/// Sets the low light.
	/// </summary>
	public void SetLowLight()
	{
		// Sprites named RankNumSprite or MaskBG keep their color; all others are dimmed to mid
		// grey.
		UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
		
		for (int i = 0; i < sprites.Length; ++i)
		{
			if (!_disH(sprites[i].name))
			{
				sprites[i].color = new Color(128/255f,128/255f,128/255f);
			}
		}
	}

	/// <summary>
	/// Sets the hight light.
	/// </summary>
	public void SetHightLight()
	{
		UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
		
		for (int i = 0; i < sprites.Length; ++i)
		{
			if (!_disH(sprites[i].name))
			{
				sprites[i].color = new Color(255/255f,255/255f,255/255f);
			}
		}
	}

	private bool _disH(string name)
	{
		return name.Equals("RankNumSprite") || name.Equals("MaskBG");
	}
}
