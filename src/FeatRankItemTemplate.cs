/*
 * Fills one row of the feat ranking list from an SFeatRankInfo entry. Init must run before
 * SetData, because it finds the labels, captions, icons and background that _BindItem writes to.
 * The row whose user ID matches the main role has every value and caption wrapped in NGUI color
 * markup; other rows get plain text. SetSelected switches the background between a normal and a
 * selected sprite name, and Data returns the bound entry to the owning list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeatRankItemTemplate : MonoBehaviour
{
    private UILabel _nameLabel;
    private UILabel _featNumLabel;
    private UILabel _levelLabel;
    private UILabel _teamLabel;

    private UILabel _nameCaption;
    private UILabel _featNumCaption;
    private UILabel _levelCaption;
    private UILabel _teamCaption;

    private UISprite _featIcon;
    private RankIconTemplate _icon;
    private SFeatRankInfo _data;

    private UISprite _bagSprite;
    /// <summary>
    /// Card textures are set by index from the entry's locationCard list, so this list needs at
    /// least as many entries as locationCard has.
    /// </summary>
    public List<UITexture> Cards = new List<UITexture>();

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

        _featIcon = transform.Find("LabelGroup/FeatNum/FeatSprite").GetComponent<UISprite>();
        _bagSprite = transform.Find("Back/BG").GetComponent<UISprite>();
        _icon.Init();
        // New rows start with the unselected background.
        SetSelected(false);
    }

    public void SetData(SFeatRankInfo data)
    {
        _data = data;
        _BindItem();
    }

    private void _BindItem()
    {
        // NGUI color markup placed around each value; {0} is replaced by the value.
        const string fmt = "[00FF00]{0}[-]";
        if (_data.userID == GameApp.GetMainRole().UserID)
        {
            _nameLabel.text = string.Format(fmt, _data.userName);
            _featNumLabel.text = string.Format(fmt, _data.feat);
            _levelLabel.text = string.Format(fmt, _data.level);
            // Both branches turn the team level into display text through the rank table.
            var teamRankLevel = DBManager.GetDBRank().GetRankString(_data.teamLevel);
            _teamLabel.text = string.Format(fmt, teamRankLevel);

            _nameCaption.text = string.Format(fmt, GameApp.GetLocalization().GetText("UILocal", "10030"));
            _featNumCaption.text = string.Format(fmt, GameApp.GetLocalization().GetText("UILocal", "50124"));
            _levelCaption.text = string.Format(fmt, GameApp.GetLocalization().GetText("UILocal", "10002"));
            _teamCaption.text = string.Format(fmt, GameApp.GetLocalization().GetText("UILocal", "50135"));
        }
        else
        {
            _nameLabel.text = _data.userName;
            _featNumLabel.text = _data.feat.ToString();
            _levelLabel.text = _data.level.ToString();
            _teamLabel.text = DBManager.GetDBRank().GetRankString(_data.teamLevel);

            _nameCaption.text = GameApp.GetLocalization().GetText("UILocal", "10030");
            _featNumCaption.text = GameApp.GetLocalization().GetText("UILocal", "50124");
            _levelCaption.text = GameApp.GetLocalization().GetText("UILocal", "10002");
            _teamCaption.text = GameApp.GetLocalization().GetText("UILocal", "50135");
        }
        // featRank is passed as both bounds of the icon, while reward rows pass a range.
        _icon.SetInfo(_data.featRank, _data.featRank);
        for (int i = 0; i < _data.locationCard.Count; i++)
        {
            _SetTexture(i, (int)_data.locationCard[i].m_uOriginalID);
        }
        // Runs after the feat label's text is set, because the icon position depends on that
        // label's measured width.
        _SetFeatIconPos();
    }

    private void _SetFeatIconPos()
    {
        // Example: relativeSize.x of 3 and scale.x of 20 give a half width of 30. With the label
        // at x 100 and an icon scale x of 24, the icon goes to 100 + 31 + 24 = 155, and its y and
        // z stay the same.
        float harlfLength = _featNumLabel.relativeSize.x * _featNumLabel.transform.localScale.x / 2;
        _featIcon.transform.localPosition = new Vector3(_featNumLabel.transform.localPosition.x + (harlfLength + 1) + _featIcon.transform.localScale.x,
            _featIcon.transform.localPosition.y, _featIcon.transform.localPosition.z);
    }

    public void SetSelected(bool isSelected)
    {
        if (isSelected)
        {
            this.SetHightLight();
        }
        else
        {
            this.SetLowLight();
        }
    }

    public void SetLowLight()
    {
        _bagSprite.spriteName = "LiTiDiBan";
    }

    private void _SetTexture(int index, int cardid)
    {
        // Missing pet data, or a resource that is not a Texture2D, leaves the slot's current
        // texture in place.
        if (DBManager.GetDBPet().GetPetData(cardid) != null)
        {
            var texture = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData(cardid).Card) as Texture2D;
            if (texture != null) Cards[index].mainTexture = texture;
        }
        
    }

    public void SetHightLight()
    {
        _bagSprite.spriteName = "LiTiDiBanXuanZhongTai";
    }

    private bool _disH(string name)
    {
        return name.Equals("RankNumSprite") || name.Equals("MaskBG");
    }
    public SFeatRankInfo Data
    {
        get
        {
            return _data;
        }
    }
}
