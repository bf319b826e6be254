/*
 * Drives one item slot of the prop store. Init caches the slot's child widgets and must run before
 * SetData or Reflesh, because _BindItem writes to those fields. SetData stores the activity ID and
 * store config, and _BindItem then redraws the slot: the remaining count, the current and next
 * tier prices from the box cost map, the item icon, the button state and text, the positions of
 * the currency sprites, and the requirement and new-activity tags. A buy-button click checks the
 * VIP, level and card requirements before any purchase request is sent. Clicks on the icon are
 * passed on through the public OnClick delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//道具商城 物品模板
public class PropStoreTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    /// <summary>
    /// Raised with the icon's ID when the item icon is clicked. It may be left null, because
    /// _OnClick checks for null before calling it.
    /// </summary>
    public UintDelegate OnClick;
    GameObject _tagObj;
    UILabel _nameLabel;
    UILabel _numLabel;
    UILabel _originalPriceLabel;
    UILabel _discountPriceLabel;
    GameObject _buyBtn;
    UISprite _deleteSprite;
    UISprite _yuanBaoSprite;
    CommIconControl _icon;
    UILabel _tagVipLevel;
    UISprite _tagPic;
    GameObject _tagVIPObj;

    UISprite _newActTagSprite;

    int _actID;
    /// <summary>
    /// Starts as an empty config so the field is never null before SetData replaces it. Code that
    /// reads conf, boxCostMap or Award still needs SetData to have run first.
    /// </summary>
    DBDBPropStoreConf _data = new DBDBPropStoreConf();
    public void Init()
    {
        _icon = transform.FindChild("Icon").GetComponent<CommIconControl>();
        _icon.Init();

        _nameLabel = transform.FindChild("GoodsName/NameLabel").GetComponent<UILabel>();
        _numLabel = transform.FindChild("GoodsName/Num/NumLabel").GetComponent<UILabel>();

        _originalPriceLabel = transform.FindChild("Text/OriginalPrice/PriceLabel").GetComponent<UILabel>();
        _discountPriceLabel = transform.FindChild("Text/DiscountPrice/PriceLabel").GetComponent<UILabel>();

        _deleteSprite = transform.FindChild("Text/OriginalPrice/BGSprite").GetComponent<UISprite>();
        _yuanBaoSprite = transform.FindChild("Text/DiscountPrice/BGSprite").GetComponent<UISprite>();

        _buyBtn = transform.FindChild("StartButton").gameObject;

        _tagObj = transform.FindChild("Tag").gameObject;
        _tagVipLevel = transform.FindChild("Tag/Text/PriceLabel").GetComponent<UILabel>();
        _tagPic = transform.FindChild("Tag/Pic").GetComponent<UISprite>();

        _newActTagSprite = transform.FindChild("XianShiSprite").GetComponent<UISprite>();

        _tagVIPObj = transform.FindChild("Tag/Text").gameObject;

        Debuger.Log("init");
        // The icon reports its clicks here, and _OnClick passes them on to whoever set OnClick.
        _icon.OnClick = _OnClick;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _BuyBtnOnClick;
    }

    public void SetData(int actID, DBDBPropStoreConf data)
    {
        _actID = actID;
        _data = data;
        _BindItem();
    }

    public void Reflesh()
    {
        _BindItem();
    }

    /// <summary>
    /// Card requirements take priority over the VIP tag. If monthvip or weekvip is 1, the picture
    /// tag is shown and the VIP level text is hidden, even when a VIP level is also configured. The
    /// VIP level text appears only when neither card flag is set and vip is above 0.
    /// </summary>
    void _SetCondtion()
    {
        if (_IsRequireMonthCardUser() || _IsRequireWeekCardUser())
        {
            NGUITools.SetActive(_tagObj, true);
            NGUITools.SetActive(_tagPic.gameObject, true);
            NGUITools.SetActive(_tagVIPObj, false);

            if (_IsRequireMonthCardUser() && _IsRequireWeekCardUser())
            {
                _tagPic.spriteName = "ZhouYueKa";
            }
            else if (_IsRequireWeekCardUser())
            {
                _tagPic.spriteName = "ZhouKa";
            }
            else
            {
                _tagPic.spriteName = "YueKa";
            }

            _tagPic.MakePixelPerfect();
        }
        else if (_IsVIPRequired())
        {
            NGUITools.SetActive(_tagObj, true);
            NGUITools.SetActive(_tagVIPObj, true);

            NGUITools.SetActive(_tagPic.gameObject, false);
            _tagVipLevel.text = _data.conf.vip.ToString();
        }
        else
        {
            NGUITools.SetActive(_tagObj, false);
        }
    }

    /// <summary>
    /// The button stays enabled while the player has bought fewer than the allowed number. Once the
    /// bought count reaches the allowed number, it is enabled only when RoleLimitPackageConfManager
    /// reports zero for this item ID.
    /// </summary>
    bool _IsEnable()
    {
        if (DBPropStore.Instance().GetAllowNum(_data) <= RolePropStore.Instance().GetNum(_actID, _data.id))
        {
            return RoleLimitPackageConfManager.Instance().GetNum(_data.id) == 0;
        }
        return true;
    }

    void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    void _BuyBtnOnClick(GameObject go)
    {
        Debuger.Log("_BuyBtnOnClick");
        if (!_IsOpenConditionArrived())
        {
            return;
        }

        // If the waiting window is already open, a repeated click sends nothing. The window opens
        // before the request is sent, so only one request goes out while it is shown.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            //立即购买      
            GameApp.GetNetManager().SendReqGSReqBuyProp(_data.id);
        }
    }

    void _ShowMonthWeekMSG()
    {
        string ctext = GameApp.GetLocalization().GetText("UILocal", "50503");
        GameApp.GetUIManager().PopNotifyMessageWnd(ctext, true, null);
    }

    void _ShowMonthMSG()
    {
        string ctext = GameApp.GetLocalization().GetText("UILocal", "50210");
        GameApp.GetUIManager().PopNotifyMessageWnd(ctext, true, null);
    }

    void _ShowWeekMSG()
    {
        string ctext = GameApp.GetLocalization().GetText("UILocal", "50209");
        GameApp.GetUIManager().PopNotifyMessageWnd(ctext, true, null);
    }

    bool _IsRequireMonthCardUser()
    {
        return _data.conf.monthvip == 1;
    }

    bool _IsRequireWeekCardUser()
    {
        return _data.conf.weekvip == 1;
    }

    /// <summary>
    /// The main role reports 1 for a held card. The callers pass 2 for the month card and 1 for the
    /// week card.
    /// </summary>
    bool _IsCardUserReachd(byte cardType)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            return true;
        }

        return false;
    }

    bool _IsMonthCardUserReached()
    {
        return _IsCardUserReachd(2);
    }

    bool _IsWeekCardUserReached()
    {
        return _IsCardUserReachd(1);
    }

    bool _IslevelArrived()
    {
        return GameApp.GetMainRole().Level >= _data.conf.playerlevel;
    }

    bool _IsVIPRequired()
    {
        return _data.conf.vip > 0;
    }

    bool _IsVIPArrived()
    {
        return GameApp.GetMainRole().VIPLevel >= _data.conf.vip;
    }

    void _ShowLevelMSG()
    {
        if (!_IslevelArrived())
        {
            string ctext = GameApp.GetLocalization().GetText("UILocal", "50491");
            ctext = string.Format(ctext, _data.conf.vip);

            GameApp.GetUIManager().PopNotifyMessageWnd(ctext, true, null);
        }
    }

    bool _IsOpenConditionArrived()
    {
        string msg = string.Empty;
        if (!_getConditionText(ref msg))
        {
            Debuger.Log("_getConditionText:" + msg);
            GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each unmet requirement appends its localized text plus a comma to ctext, and every check
    /// runs so that all failures are listed together. A requirement of 0 is skipped. The combined
    /// text is formatted into template 50508, and the final character of the formatted result is
    /// dropped. The text is built even when every condition passes, but the caller only shows it on
    /// failure.
    /// </summary>
    bool _getConditionText(ref string conditionText)
    {

        bool isConditionEnough = true;
        String ctext = String.Empty;

        if (_data.conf.vip > 0 && _data.conf.vip > GameApp.GetMainRole().VIPLevel)
        {
            string tmptext = GameApp.GetLocalization().GetText("UILocal", "50506");
            tmptext = string.Format(tmptext, _data.conf.vip);
            ctext += tmptext + ",";
            isConditionEnough = false;
        }

        if (_data.conf.playerlevel > 0 && _data.conf.playerlevel > GameApp.GetMainRole().Level)
        {
            string tmptext = GameApp.GetLocalization().GetText("UILocal", "50507");
            Debuger.LogWarning("ctext:" + tmptext);
            tmptext = string.Format(tmptext, _data.conf.playerlevel);
            ctext += tmptext + ",";
            isConditionEnough = false;
        }

        // Unlike the card checks used for the tag, this check asks MonthCardManager directly and
        // treats any value above 0 as required.
        if (_data.conf.monthvip > 0 && !MonthCardManager.IsMonthVIP())
        {
            string tmptext = GameApp.GetLocalization().GetText("UILocal", "50505");
            ctext += tmptext + ",";
            isConditionEnough = false;
        }

        if (_data.conf.weekvip > 0 && !MonthCardManager.IsSuperWeekVIP())
        {
            string tmptext = GameApp.GetLocalization().GetText("UILocal", "50504");
            ctext += tmptext + ",";
            isConditionEnough = false;
        }

        string tipText = GameApp.GetLocalization().GetText("UILocal", "50508");
        tipText = string.Format(tipText, ctext);
        conditionText = tipText.Substring(0, tipText.Length - 1);
        return isConditionEnough;
    }

    void _ShowVIPMSG()
    {
        if (!_IsVIPArrived())
        {
            string ctext = GameApp.GetLocalization().GetText("UILocal", "50377");
            ctext = string.Format(ctext, _data.conf.vip);

            GameApp.GetUIManager().PopNotifyMessageWnd(ctext, true, null);
        }
    }

    /// <summary>
    /// Walks the box cost map in its enumeration order and returns the first key that exceeds the
    /// bought count by at least 2. If no key qualifies, it falls back to the last key, or to 0 when
    /// the map is empty. For example, with keys 1, 3, 5 and num 2, key 3 fails because 3 &lt; 3 is
    /// false, so 5 is returned.
    /// </summary>
    UInt32 _GetNextEnableKey(uint num)
    {
        List<KeyValuePair<uint, DBPropsBoxCostConf>> list = new List<KeyValuePair<uint, DBPropsBoxCostConf>>(_data.boxCostMap);

        for (int index = 0; index < list.Count; ++index)
        {
            if (num < list[index].Key)
            {
                if (num + 1 < list[index].Key)
                {
                    return list[index].Key;
                }
            }
        }

        int lastIndex = list.Count - 1;

        if (lastIndex < 0)
        {
            return 0;
        }

        return list[lastIndex].Key;
    }

    /// <summary>
    /// Returns the first key, in enumeration order, that is greater than the bought count,
    /// otherwise the last key, or 0 for an empty map. With keys 1, 3, 5 and num 2, this returns 3,
    /// one tier below what _GetNextEnableKey returns.
    /// </summary>
    UInt32 _GetCurrEnableKey(uint num)
    {
        List<KeyValuePair<uint, DBPropsBoxCostConf>> list = new List<KeyValuePair<uint, DBPropsBoxCostConf>>(_data.boxCostMap);

        for (int index = 0; index < list.Count; ++index)
        {
            if (num < list[index].Key)
            {

                return list[index].Key;
            }
        }

        int lastIndex = list.Count - 1;

        if (lastIndex < 0)
        {
            return 0;
        }

        return list[lastIndex].Key;
    }

    uint _GetCurrentPrice()
    {
        uint num = RolePropStore.Instance().GetNum(_actID, _data.id);
        uint key = _GetCurrEnableKey(num);

        // A key of 0 means the map is empty, so the price shown is 0 and no lookup is made.
        if (key == 0)
        {
            return 0;
        }

        return _data.boxCostMap[key].cost;
    }

    uint _GetNextPrice()
    {
        uint num = RolePropStore.Instance().GetNum(_actID, _data.id);
        uint key = _GetNextEnableKey(num);
        if (key == 0)
        {
            return 0;
        }

        return _data.boxCostMap[key].cost;
    }
    /// <summary>
    /// Rebuilds every visible part of the slot from _data and the role's bought count, so Reflesh
    /// can call it again after a purchase. The next tier price goes on the original price label and
    /// the current tier price on the discount label.
    /// </summary>
    void _BindItem()
    {
        _numLabel.text = (DBPropStore.Instance().GetAllowNum(_data) -
                RolePropStore.Instance().GetNum(_actID, _data.id)).ToString();


        _originalPriceLabel.text = _GetNextPrice().ToString();
        _discountPriceLabel.text = _GetCurrentPrice().ToString();
        Debuger.Log("_GetCurrentPrice:" + _GetCurrentPrice().ToString());
        Debuger.Log("_data.Award:" + _data.Award.type + "," + _data.Award.paramList[0]);        
        _icon.SetData(_data.Award);

        _nameLabel.text = _icon.ItemName;
        // The remaining count decides the button text. A count above 0 uses case 0, and zero or
        // less uses case 1. Whether the button can be clicked is decided separately by _IsEnable.
        int noLimitNum = (int)(DBPropStore.Instance().GetAllowNum(_data) -
               RolePropStore.Instance().GetNum(_actID, _data.id));
        _SetButtonStatus(_IsEnable());
        if (noLimitNum > 0)
        {
            _SetButtonText(0);
        }
        else
        {
            _SetButtonText(1);
        }

        // The positions depend on the label sizes, so they are set only after the price texts
        // above have been filled in.
        _SetPos();
        _SetOriginalPos();
        _SetCurrency();
        _SetCondtion();
        _SetNewActTag();
    }

    /// <summary>
    /// A version of 0 never shows the new tag. Any other version shows it whenever it differs from
    /// the current global activity config version.
    /// </summary>
    bool _IsNewAct()
    {
        if (_data.ActConfigVersion == 0)
        {
            return false;
        }

        if (_data.ActConfigVersion != DBActivitiesBaseData.Instance().ActConfigVersion)
        {
            return true;
        }

        return false;
    }

    void _SetNewActTag()
    {
        NGUITools.SetActive(_newActTagSprite.gameObject, _IsNewAct());
    }

    void _SetCurrency()
    {
        _yuanBaoSprite.spriteName = DBGameCurrency.GetIcon((EnumGameCurrencyType)_data.costType);
        _deleteSprite.spriteName = DBGameCurrency.GetIcon((EnumGameCurrencyType)_data.costType);
    }

    //设置绿绿色标签的坐标
    void _SetPos()
    {
        // Puts the currency sprite to the right of the label. The label's width is relativeSize.x
        // times scale.x, plus a 5 unit gap, plus half the sprite's width. For example, a label at
        // x 10 with relative width 3 and scale 20, and a sprite 24 wide, puts the sprite at 10 +
        // 65 + 12 = 87.
        float priceLabelX = _discountPriceLabel.relativeSize.x * _discountPriceLabel.transform.localScale.x + 5;
        _yuanBaoSprite.transform.localPosition = new Vector3(_discountPriceLabel.transform.localPosition.x + priceLabelX + _yuanBaoSprite.transform.localScale.x / 2, _yuanBaoSprite.transform.localPosition.y, _yuanBaoSprite.transform.localPosition.z);
    }

    //设置波浪线坐标
    void _SetOriginalPos()
    {
        float priceLabelX = _originalPriceLabel.relativeSize.x * _originalPriceLabel.transform.localScale.x + 5;
        _deleteSprite.transform.localPosition = new Vector3(_originalPriceLabel.transform.localPosition.x + priceLabelX + _deleteSprite.transform.localScale.x / 2, _deleteSprite.transform.localPosition.y, _yuanBaoSprite.transform.localPosition.z);
    }

    void _SetButtonText(byte status)
    {
        string ctext = String.Empty;

        switch (status)
        {
            //兑换
            case 0:
                {
                    ctext = GameApp.GetLocalization().GetText("UILocal", "62");
                    break;
                }
            //立即抢购
            case 1:
                {
                    ctext = GameApp.GetLocalization().GetText("UILocal", "50218");
                    break;
                }
        }

        _buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = ctext;
    }

    void _SetButtonStatus(bool status)
    {
        if (status)
        {
            _buyBtn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "HongSeAnNiu";
        }
        else
        {
            _buyBtn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "HuiSeAnNiu";
        }

        // Turning off the collider is what actually blocks clicks, while the sprite swap only
        // changes how the button looks.
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    void _SetDeleteSize()
    {
        // The label's rendered width is relativeSize.x times scale.x, and the sprite is stretched
        // to that width so it spans the whole original price text.
        float labelX = _originalPriceLabel.relativeSize.x * _originalPriceLabel.transform.localScale.x;
        _deleteSprite.transform.localScale = new Vector3(labelX, _deleteSprite.transform.localScale.y, _deleteSprite.transform.localScale.z);
    }
}
