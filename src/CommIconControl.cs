using UnityEngine;

/// <summary>
/// Icon of one reward rule item: a card or chip shows the card icon (a chip with the chip shade on
/// top), any other item its own icon. Clicking a card or chip passes the card ID to OnClick.
/// </summary>
public class CommIconControl : MonoBehaviour
{
    public delegate void deleIconOnClick(uint id);

    public deleIconOnClick OnClick;

    private DBRewardRuleItemData _data;

    private string _itemName = string.Empty;

    private UISprite _cardIcon;

    private UISprite _chipShade;

    private UISprite _normalIcon;

    public virtual void Init()
    {
        _cardIcon = transform.Find("CardIcon").GetComponent<UISprite>();
        _chipShade = transform.Find("CardIcon/ChipShade").GetComponent<UISprite>();
        _normalIcon = transform.Find("NormalIcon").GetComponent<UISprite>();
        UIEventListener.Get(gameObject).onClick = _OnClick;
    }

    /// <summary>
    /// Null clears the icon and the name.
    /// </summary>
    public virtual void SetData(DBRewardRuleItemData data)
    {
        _data = data;
        _normalIcon.enabled = false;
        _cardIcon.enabled = false;
        _chipShade.enabled = false;
        if (_data == null)
        {
            _itemName = string.Empty;
            return;
        }
        _itemName = DBRewardRuleManager.GetNameWithStars(_data);
        if (DBRewardRuleManager.IsCardOrChip(_data.type))
        {
            DBPetData pet = DBManager.GetDBPet().GetPetData((int)_GetCardID());
            if (pet != null)
            {
                _cardIcon.enabled = true;
                _cardIcon.spriteName = pet.Icon;
                _chipShade.enabled = DBRewardRuleManager.IsChip(_data.type);
            }
        }
        else
        {
            _normalIcon.enabled = true;
            _normalIcon.spriteName = _GetNormalIconName((RewardType)_data.type);
        }
    }

    public DBRewardRuleItemData Data
    {
        get
        {
            return _data;
        }
    }

    public string ItemName
    {
        get
        {
            return _itemName;
        }
    }

    /// <summary>
    /// A chip item holds the chip ID, which is turned back into its card's ID.
    /// </summary>
    private uint _GetCardID()
    {
        if (DBRewardRuleManager.IsChip(_data.type))
        {
            return DBRewardRuleManager.GetCardIDOfChip((uint)_data.paramList[0]);
        }
        return (uint)_data.paramList[0];
    }

    private void _OnClick(GameObject go)
    {
        if (null != _data && null != OnClick && DBRewardRuleManager.IsCardOrChip(_data.type))
        {
            OnClick(_GetCardID());
        }
    }

    private string _GetNormalIconName(RewardType type)
    {
        switch (type)
        {
            case RewardType.AT_GOLD:
                return "jinbi70";
            case RewardType.AT_EXP:
                return "EXP";
            case RewardType.AT_CanJuan:
                return "canjuan";
            case RewardType.AT_EquipChip:
                return "fabaosuipian";
            case RewardType.AT_EquipLv1:
                return "chujiweizhifabao50";
            case RewardType.AT_EquipLv2:
                return "zhongjiweizhifabao50";
            case RewardType.AT_EquipLv3:
                return "gaojiweizhifabao50";
            case RewardType.AT_CrystalLv1:
                return "shuijing1";
            case RewardType.AT_CrystalLv2:
                return "shuijing2";
            case RewardType.AT_CrystalLv3:
                return "shuijing3";
            case RewardType.AT_CrystalLv4:
                return "shuijing4";
            default:
                return string.Empty;
        }
    }
}
