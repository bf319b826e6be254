/*
 * Renders one tower ranking row from RoleTowerRewardData: player name, layer count, reached level
 * name, user level, rank icon and up to three captain card textures. Init caches the child labels,
 * icon and background and must run before SetData. SetSelected swaps the background sprite between
 * a selected and an unselected look.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerRankItemTemplate : MonoBehaviour {

	#region Member Variable
	private UILabel _nameLabel;
	private UILabel _featNumLabel;
	private UILabel _levelLabel;
	private UILabel _teamLabel;
	private UILabel _nameCaption;
	private UILabel _featNumCaption;
	private UILabel _levelCaption;
	private UILabel _teamCaption;
	private RankIconTemplate _icon;
	private RoleTowerRewardData _data;
	/// <summary>
	/// _SetTexture writes indices 0 to 2, so the list needs at least three entries.
	/// </summary>
	public List<UITexture> Cards = new List<UITexture>();
	private UISprite _bagSprite;

	public RoleTowerRewardData Data { get { return _data; } }
	#endregion

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		_nameLabel = transform.Find("LabelGroup/PlayerName/Label").GetComponent<UILabel>();
		_featNumLabel = transform.Find("LabelGroup/FeatNum/Label").GetComponent<UILabel>();
		_levelLabel = transform.Find("LabelGroup/Level/Label").GetComponent<UILabel>();
		_teamLabel = transform.Find("LabelGroup/Team/Label").GetComponent<UILabel>();
		_nameCaption = transform.Find("LabelGroup/PlayerName/Caption").GetComponent<UILabel>();
		_featNumCaption = transform.Find("LabelGroup/FeatNum/Caption").GetComponent<UILabel>();
		_levelCaption = transform.Find("LabelGroup/Level/Caption").GetComponent<UILabel>();
		_teamCaption = transform.Find("LabelGroup/Team/Caption").GetComponent<UILabel>();

		_icon = transform.Find("NameTemplate").GetComponent<RankIconTemplate>();
		_bagSprite = transform.Find("Back/BG").GetComponent<UISprite>();
		_icon.Init();
		// Rows start with the unselected background.
		SetSelected(false);
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(RoleTowerRewardData data)
	{
		_data = data;
		_BindItem();
	}

	#region Private function
	string _GetNameText(uint id)
	{
		string nameText = string.Empty;
		// Level 0 joins two fixed localized strings; otherwise the text is a tower name keyed
		// 550000 + TowerID (TowerID 3 gives key 550003) followed by the level's own name, or empty
		// when the level id is not in the table.
		if (0 == id)
		{
			nameText = GameApp.GetLocalization().GetText("UILocal", "10141") + GameApp.GetLocalization().GetText("UILocal", "50085");
		}
		else
		{

			TowerLevelData data = new TowerLevelData();
			if (DBManager.GetDBTower().TryGetTowerLevelDataByID((int)id, ref data))
			{
				nameText = GameApp.GetLocalization().GetText("UILocal", 550000 + data.TowerID) + GameApp.GetLocalization().GetText("UILocal", data.NameLocalID);
			}
			else
			{
				nameText = string.Empty;
			}
		}
		return nameText;
	}

	void _BindItem()
	{
		// NGUI color markup that picks out the local player's row; {0} takes each value.
		string WaveText = "[00FF00]{0}[-]";
		// Only the local player's row is wrapped, captions included; other rows show plain text.
		if (_data.userID == GameApp.GetMainRole().UserID)
		{
			_nameLabel.text = string.Format(WaveText, _data.userName);
			_featNumLabel.text = string.Format(WaveText, _data.LayerCount);
			_levelLabel.text = string.Format(WaveText, _GetNameText(_data.level));
			_teamLabel.text = string.Format(WaveText, _data.UserLevel);

			_nameCaption.text = string.Format(WaveText, GameApp.GetLocalization().GetText("UILocal", "10030"));
			_featNumCaption.text = string.Format(WaveText, GameApp.GetLocalization().GetText("UILocal", "50124"));
			_levelCaption.text = string.Format(WaveText, GameApp.GetLocalization().GetText("UILocal", "10002"));
			_teamCaption.text = string.Format(WaveText, GameApp.GetLocalization().GetText("UILocal", "50135"));
		}
		else
		{
			_nameLabel.text = _data.userName;
			_featNumLabel.text = _data.LayerCount.ToString();
			_levelLabel.text = _GetNameText(_data.level);
			_teamLabel.text =  _data.UserLevel.ToString();

			_nameCaption.text = GameApp.GetLocalization().GetText("UILocal", "10030");
			_featNumCaption.text = GameApp.GetLocalization().GetText("UILocal", "50124");
			_levelCaption.text = GameApp.GetLocalization().GetText("UILocal", "10002");
			_teamCaption.text = GameApp.GetLocalization().GetText("UILocal", "50135");
		}
		// The same rank is passed for both icon arguments.
		_icon.SetInfo(_data.Rank, _data.Rank);
		_SetTexture(0, (int)_data.unCaptainFirstCard);
		_SetTexture(1, (int)_data.unCaptainSecondCard);
		_SetTexture(2, (int)_data.unCaptainThirdCard);
	}
	#endregion

	/// <summary>
	/// Sets the selected.
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	public void SetSelected(bool isSelected)
	{

		if (isSelected)
		{
			SetHightLight();
		}
		else
		{
			SetLowLight();
		}
	}

	/// <summary>
	/// Sets the low light.
	/// </summary>
	public void SetLowLight()
	{
		_bagSprite.spriteName = "weixuanzhongdiban(9)";

	}

	private void _SetTexture(int index, int cardid)
	{
		// With no pet data for the id, or no texture loaded, the slot keeps whatever texture it
		// already had.
		if ((DBManager.GetDBPet().GetPetData(cardid) != null))
		{
			Texture texture = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData(cardid).Card) as Texture2D; 
			if (texture != null)
			{
				Cards[index].mainTexture = texture as Texture2D;
			}
		}
	}
	/// <summary>
	/// Sets the hight light.
	/// </summary>
	public void SetHightLight()
	{
		_bagSprite.spriteName = "xuanzhongdiban";
	}

	private bool _disH(string name)
	{
		return name.Equals("RankNumSprite") || name.Equals("MaskBG");
	}
}
