/*
 * Shows one reward entry with a name, an "X" multiplier label, a count and an icon. Init caches
 * the child widgets and must run before SetData, which fills the labels, lays out the multiplier
 * and picks the icon from the reward type. Card rewards use a separate icon sprite resolved from
 * the pet table by id. Every other type uses the normal icon sprite with a fixed sprite name.
 */
using UnityEngine;

public class VipLevelRewardItem : MonoBehaviour
{
    private UILabel _numLabel;
    private UILabel _multiLabel;
    private UISprite _itemSprite;
    private UISprite _IconSprite;
    private UILabel _nameLabel;
    private GameObject _priceObj;
    private int _type;
    private int _id;

    public void Init()
    {
        _multiLabel = transform.Find("Price/MultiLabel").GetComponent<UILabel>();
        _numLabel = transform.Find("Price/NumLabel").GetComponent<UILabel>();
        _itemSprite = transform.Find("NormalIcon").GetComponent<UISprite>();
        _IconSprite = transform.Find("CardIcon").GetComponent<UISprite>();
        _nameLabel = transform.Find("TitleLabel").GetComponent<UILabel>();
        _priceObj = transform.Find("Price").gameObject;

    }

    public int GetID()
    {
        return _id;
    }

    /// <summary>
    /// The type decides which icon is used; the id is only read for card rewards and is also handed
    /// out through GetID.
    /// </summary>
    public void SetData(int type, int id, string name, int num)
    {
        _numLabel.text = num.ToString();
        _nameLabel.text = name;
        _multiLabel.text = "X";

        _type = type;
        _id = id;

        // The count label is pinned at x = 10, and the "X" label is placed left of centre by half
        // the count label's width.
        _numLabel.transform.localPosition = new Vector3(10.0f, _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);

        // Rendered width is relative size times scale, e.g. a relative width of 2 at scale 20
        // gives 40, placing the "X" at x = -20.
        var multilen = _numLabel.relativeSize.x * _numLabel.transform.localScale.x;

        _multiLabel.transform.localPosition = new Vector3(-multilen / 2, _multiLabel.transform.localPosition.y, _multiLabel.transform.localPosition.z);

        _SetIcon();
    }

    private void _SetIcon()
    {
        // Exactly one of the two sprites is active: CardIcon for card rewards, NormalIcon for
        // everything else.
        NGUITools.SetActive(_itemSprite.gameObject, _type != (int)RewardType.AT_CARD);
        NGUITools.SetActive(_IconSprite.gameObject, _type == (int)RewardType.AT_CARD);
        switch (_type)
        {
            case (int)RewardType.AT_GOLD:
                _itemSprite.spriteName = "jinbi70";
                break;
            case (int)RewardType.AT_GOLD_EGG:
                _itemSprite.spriteName = "jinniudan70";
                break;
            case (int)RewardType.AT_SILVER_EGG:
                _itemSprite.spriteName = "yinniudan70";
                break;
            case (int)RewardType.AT_COPPER_EGG:
                _itemSprite.spriteName = "tongniudan70";
                break;
            case (int)RewardType.AT_DIAMOND:
                _itemSprite.spriteName = "yuanbao70";
                // Only the diamond case sets an explicit size; the other cases keep whatever scale
                // the sprite already has.
                _itemSprite.transform.localScale = new Vector3(
                    55.0f,
                    36.666668f,
                    _itemSprite.transform.localScale.z);
                break;
            case (int)RewardType.AT_CARD:
                _IconSprite.spriteName = DBManager.GetDBPet().GetPetData(_id).Icon;
                break;
            case (int)RewardType.AT_AP_ITEM_NUM:
                _itemSprite.spriteName = "tiliyaoshui70";
                break;
            // Unlisted types leave the normal icon's previous sprite name in place.
            default:
                break;
        }
    }

}
