/*
 * Drives one slot of the mystery shop. Init caches the child widgets by path and has to run before
 * any SetData. SetData stores the slot and its shop item, and _BindItem fills in the name, price,
 * currency and tags; Reflesh re-runs _BindItem. Icon clicks forward IDs through OnShowInfo.
 * StartRotate spins the slot one full turn about X and then reports the slot ID through
 * OnSuccessShow.
 */
using UnityEngine;

public class MysteryShopTemplate : MonoBehaviour
{
    public UIDelegate.UintDelegate OnSuccessShow;
    /// <summary>
    /// OnSelectedChanged receives this slot's game object each time _ClickPreview runs.
    /// </summary>
    public delegate void ObjDelegate(GameObject go);
    public ObjDelegate OnSelectedChanged;
    public UIDelegate.UintDelegate OnShowInfo;

    private UISprite _bgSprite;
    private UISprite _effectSprite;

    #region 图片
    IconTemplate _IconTemplate;

    #endregion

    UILabel _GoodsNameLabel;
    UISprite _Icon;
    string _itemName = string.Empty;
    UISprite _NormalIcon;
    UILabel _multiLabel;
    UILabel _numLabel;
    UILabel _priceLabel;
    DBMystericalShopItemData _data;
    public DBMystericalShopItemData Data
    {
        get { return _data; }
    }
    RoleMysticalShopItem _slotData;
    public RoleMysticalShopItem SlotData
    {
        get { return _slotData; }
    }
    UISprite _coverSprite;
    UISprite _currencySprite;
    UISprite _tagSprite;
    UILabel _currencyCaption;
    int _price;
    UISprite _bagSprite;

    public void SetData(RoleMysticalShopItem slotData, DBMystericalShopItemData data)
    {
        _slotData = slotData;
        _data = data;
        _IconTemplate.OnClick = _OnShowCard;
        _itemName = DBRewardRuleManager.GetNameWithStars(data.Reward);
        _IconTemplate.SetData(data.Reward, string.Empty);
        _BindItem();

    }
    /// <summary>
    /// Keeps the shop item from an earlier two-argument call and changes only the slot. _data must
    /// already be set, since _data.Reward is read here.
    /// </summary>
    public void SetData(RoleMysticalShopItem slotData)
    {
        _slotData = slotData;
        _IconTemplate.OnClick = _OnShowCard;
        _itemName = DBRewardRuleManager.GetNameWithStars(_data.Reward);
        _IconTemplate.SetData(_data.Reward, string.Empty);
        _BindItem();
    }

    public void Reflesh()
    {
        _BindItem();
    }

    /// <summary>
    /// The count shown is the last entry of Reward.paramList, so that list must not be empty. A
    /// name Sword with a last entry of 5 shows SwordX5.
    /// </summary>
    void _BindItem()
    {
        _priceLabel.text = _data.Cost.ToString();
        _currencySprite.spriteName = DBGameCurrency.GetIcon((EnumGameCurrencyType)_data.CostType);
        // The localized caption is a format string whose {0} receives the currency's name.
        var caption = GameApp.GetLocalization().GetText("UILocal", "50440");
        caption = string.Format(caption, DBGameCurrency.GetName((EnumGameCurrencyType)_data.CostType));
        _currencyCaption.text = caption;

        NGUITools.SetActive(_tagSprite.gameObject, RoleMystericalShop.Instance().IsGot((uint)_slotData.iSlotID));
        // The effect sprite shows only for items that are not rare. Rare items get the other
        // background and an orange name, written with NGUI colour tags [FF6000]...[-].
        NGUITools.SetActive(_effectSprite.gameObject, _data.RareGoods == 0);
        if (_data.RareGoods > 0)
        {
            _bgSprite.spriteName = "BridaNoShangPin";
            _GoodsNameLabel.text = string.Format("[FF6000]{0}[-]", _itemName) +
                    "[FF6000]X" +
                    _data.Reward.paramList[_data.Reward.paramList.Count - 1];
        }
        else
        {
            _bgSprite.spriteName = "wupinkuang(9)";
            _GoodsNameLabel.text = _itemName +
                    "X" +
                    _data.Reward.paramList[_data.Reward.paramList.Count - 1];
        }
        
    }

    void _StartRotateEffect()
    {
        // Tweens a value from 0 to 1, linearly, over 0.5 s of scaled time. iTween calls
        // _RotateProcessing and _EndRotateEffect by name, so those method names must stay as
        // written.
        iTween.ValueTo(gameObject,
                   iTween.Hash("from", 0.0f,
                               "to", 1.0f,
                               "time", 0.5f,
                               "easetype", iTween.EaseType.linear,
                               "onupdatetarget", gameObject,
                               "onupdate", "_RotateProcessing",
                               "oncompletetarget", gameObject,
                               "oncomplete", "_EndRotateEffect",
                               "ignoretimescale", false
                               ));
    }
    void _RotateProcessing(float value)
    {
        // Maps the tween value to a turn about X: 0.5 gives 180 degrees and 1 gives a full turn.
        transform.localRotation = Quaternion.Euler(new Vector3(360 * value, 0, 0));
    }

    void _EndRotateEffect()
    {
        if (OnSuccessShow != null)
        {
            OnSuccessShow((uint)_slotData.iSlotID);
        }
    }

    public void StartRotate()
    {
        _StartRotateEffect();
    }

    void _OnShowCard(uint id)
    {
        if (OnShowInfo != null)
        {
            OnShowInfo(id);
        }
    }
    public void SetLowLight()
    {
        _bagSprite.spriteName = "LiTiDiBan";
    }
    public void SetHightLight()
    {
        _bagSprite.spriteName = "LiTiDiBanXuanZhongTai";
    }

    public void Init()
    {
        _GoodsNameLabel = transform.Find("GoodsName/NameLabel").GetComponent<UILabel>();
        _IconTemplate = transform.Find("Icon").GetComponent<IconTemplate>();
        _priceLabel = transform.Find("Price/PriceLabel").GetComponent<UILabel>();
        _bagSprite = transform.Find("BackGround").GetComponent<UISprite>();
        _currencySprite = transform.Find("Price/Sprite").GetComponent<UISprite>();
        _tagSprite = transform.Find("TagSprite").GetComponent<UISprite>();
        // Sizes the tag sprite to its pixel size in the atlas.
        _tagSprite.MakePixelPerfect();
        _currencyCaption = transform.Find("Price/Caption").GetComponent<UILabel>();
        _bgSprite = transform.Find("Icon/BGSprite").GetComponent<UISprite>();
        _effectSprite = transform.Find("Icon/BGEffectSprite").GetComponent<UISprite>();
        _IconTemplate.Init();
        _IconTemplate.OnClick = _OnShowCard;
        SetSelected(false);
    }

    public string GetRewardName()
    {
        return _itemName;
    }

    public bool IsRankEnable()
    {
        return false;
    }


    public void SetSelected(bool isSelected)
    {
        if (isSelected)
            SetHightLight();
        else
            SetLowLight();
    }

    public int Price { get { return _price; } }

    /// <summary>
    /// Reward type 10 counts as a chip, and type 6 or 10 counts as a card or chip.
    /// </summary>
    bool _isCardOrChip(int rewardtype)
    {
        return rewardtype == 10 || rewardtype == 6;
    }
    bool _isChip(int rewardtype)
    {
        return rewardtype == 10;
    }
    /// <summary>
    /// Announces the selection, then shows a card for card or chip goods. A chip's first parameter
    /// is turned into its card ID through GetCardIDOfChip; otherwise the first parameter is used as
    /// the card ID. The first test reads GoodsType and the second reads Reward.type.
    /// </summary>
    void _ClickPreview(uint id)
    {
        if (null != OnSelectedChanged)
        {
            OnSelectedChanged(gameObject);
        }
        if (_isCardOrChip((int)_data.GoodsType))
        {
            if (_isChip(_data.Reward.type))
            {
                var cardid = DBRewardRuleManager.GetCardIDOfChip((uint)_data.Reward.paramList[0]);
                _OnShowCard(cardid);
            }
            else
            {
                _OnShowCard((uint)_data.Reward.paramList[0]);
            }
        }
    }
}
