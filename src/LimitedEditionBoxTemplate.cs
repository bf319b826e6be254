/*
 * Draws and drives one row of the limited-package grid. Init finds the row's labels, sprites and
 * button and hooks the icon and buy-button clicks. SetData stores a package config and draws it;
 * Reflesh redraws from the same data after purchase counts change. A buy click checks VIP level,
 * then the mini-week, month and week card requirements, and shows a localized notice for the first
 * one that is unmet. If all pass, it opens the waiting window and sends a buy request for the
 * package id.
 */
using UnityEngine;

public class LimitedEditionBoxTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;
    public delegate void RuleRewardDelegate(DBLimitPackageBodyConf data);
    public RuleRewardDelegate OnShow;

    UISprite _icon;
    UILabel _nameLabel;
    UILabel _numLabel;
    UILabel _originalPriceLabel;
    UILabel _discountPriceLabel;
    GameObject _buyBtn;

    /// <summary>
    /// Starts as an empty config so the field is never null before SetData; SetData replaces it
    /// with the caller's instance.
    /// </summary>
    DBLimitPackageBodyConf _data = new DBLimitPackageBodyConf();

    UISprite _deleteSprite;
    UISprite _yuanBaoSprite;


    public void Init()
    {
        _icon = transform.Find("Icon/IconSprite").GetComponent<UISprite>();
        _nameLabel = transform.Find("GoodsName/NameLabel").GetComponent<UILabel>();
        _numLabel = transform.Find("GoodsName/Num/NumLabel").GetComponent<UILabel>();
        _originalPriceLabel = transform.Find("Text/OriginalPrice/PriceLabel").GetComponent<UILabel>();
        _discountPriceLabel = transform.Find("Text/DiscountPrice/PriceLabel").GetComponent<UILabel>();
        _deleteSprite = transform.Find("Text/OriginalPrice/DeleteSprite").GetComponent<UISprite>();
        _yuanBaoSprite = transform.Find("Text/DiscountPrice/BGSprite").GetComponent<UISprite>();

        _buyBtn = transform.Find("StartButton").gameObject;
        UIEventListener.Get(_icon.gameObject).onClick = _OnBoxClick;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _BuyBtnOnClick;
    }

    public void SetData(DBLimitPackageBodyConf data)
    {
        _data = data;
        _BindItem();
    }

    public void Reflesh()
    {
        _BindItem();
    }

    bool _IsEnable()
    {
        // Enabled when the bought count is below the allowed count, or when nothing has been
        // bought yet even if the allowed count is zero. Example: allowed 2 and bought 2 gives
        // false; allowed 0 and bought 0 gives true.
        return (DBLimitPackageConfManager.Instance().GetAllowNum(_data) > RoleLimitPackageConfManager.Instance().GetNum(_data.id))
             || RoleLimitPackageConfManager.Instance().GetNum(_data.id) == 0;
    }

    void _OnBoxClick(GameObject go)
    {
        if (null != OnShow)
        {
            OnShow(_data);
        }
    }

    void _BuyBtnOnClick(GameObject go)
    {

        // Checks run in a fixed order and stop at the first failure, so a player missing both the
        // VIP level and a card sees only the VIP notice.
        if (!_IsVIPArrived())
        {
            _ShowVIPMSG();
            return;
        }

        if (_IsRequireMiniWeekCardUser() && !_IsMiniWekkCardUserReached())
        {
            _ShowMiniWeekMSG();
            return;
        }

        if (_IsRequireMonthCardUser() && !_IsMonthCardUserReached())
        {
            _ShowMonthMSG();
            return;
        }

        if (_IsRequireWeekCardUser() && !_IsWeekCardUserReached())
        {
            _ShowWeekMSG();
            return;
        }

        // The open waiting window acts as an in-flight flag, so a second click while it is open
        // sends no request. The owning component's callbacks close it when the server answers.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd");
            GameApp.GetNetManager().ReqBuyLimitPackage(_data.id);
        }

    }

    void _ShowMonthMSG()
    {
        string tips = GameApp.GetLocalization().GetText("UILocal", "50210");
        GameApp.GetUIManager().PopNotifyMessageWnd(tips, true, null);
    }

    void _ShowWeekMSG()
    {
        string tips = GameApp.GetLocalization().GetText("UILocal", "50209");
        GameApp.GetUIManager().PopNotifyMessageWnd(tips, true, null);
    }

    bool _IsRequireMonthCardUser()
    {
        // A requirement flag counts as set only when it is exactly 1; any other value means not
        // required.
        return 1 == _data.conf.monthvip;
    }

    bool _IsRequireMiniWeekCardUser()
    {
        return 1 == _data.conf.lowWeekVIP;
    }

    void _ShowMiniWeekMSG()
    {
        string tips = GameApp.GetLocalization().GetText("UILocal", "50523");
        GameApp.GetUIManager().PopNotifyMessageWnd(tips, true, null);
    }

    bool _IsRequireWeekCardUser()
    {
        return 1 == _data.conf.weekvip;
    }

    /// <summary>
    /// Passes only when the role's card state for the queried slot is exactly 1.
    /// </summary>
    bool _IsMonthCardUserReached()
    {
        return 1 == GameApp.GetMainRole().GetMonthCardVIP(2);
    }

    bool _IsWeekCardUserReached()
    {
        return 1 == GameApp.GetMainRole().GetMonthCardVIP(3);
    }

    bool _IsMiniWekkCardUserReached()
    {
        return 1 == GameApp.GetMainRole().GetMonthCardVIP(1);
    }

    bool _IsVIPArrived()
    {
        // Equal VIP level is enough; only a lower level fails.
        return GameApp.GetMainRole().VIPLevel >= _data.conf.vip;
    }

    void _ShowVIPMSG()
    {
        if (!_IsVIPArrived())
        {
            string tips = GameApp.GetLocalization().GetText("UILocal", "50377");
            // The localized tip has a format slot, which is filled with the required VIP level.
            tips = string.Format(tips, _data.conf.vip);
            GameApp.GetUIManager().PopNotifyMessageWnd(tips, true, null);
        }
    }

    void _BindItem()
    {
        // The label shows allowed minus bought; for example, 3 allowed and 1 bought shows 2.
        _numLabel.text = (DBLimitPackageConfManager.Instance().GetAllowNum(_data) - RoleLimitPackageConfManager.Instance().GetNum(_data.id)).ToString();
        _originalPriceLabel.text = _data.originalCost.ToString();
        _discountPriceLabel.text = _data.discountCost.ToString();

        // Ids 1 to 5 each pick their own icon sprite; any other id reuses the sprite of id 5.
        switch (_data.id)
        {
            case 1:
                _icon.spriteName = "zhoukafudai";
                break;
            case 2:
                _icon.spriteName = "yuekafudai";
                break;
            case 3:
                _icon.spriteName = "vip1fudai";
                break;
            case 4:
                _icon.spriteName = "vip2fudai";
                break;
            case 5:
                _icon.spriteName = "vip3fudai";
                break;
            default:
                _icon.spriteName = "vip3fudai";
                break;
        }

        _nameLabel.text = _data.Name;
        // The remaining count picks the button text, while the button's colour and collider follow
        // _IsEnable separately. For example, with allowed 0 and bought 0 the text uses the second
        // key, yet the button stays red and clickable.
        int allowNum = (int)(DBLimitPackageConfManager.Instance().GetAllowNum(_data) - RoleLimitPackageConfManager.Instance().GetNum(_data.id));
        _SetButtonStatus(_IsEnable());

        if (allowNum > 0 )
        {
            _SetButtonText(0);
        }
        else
        {
            _SetButtonText(1);
        }

        _SetPos();
        _SetDeleteSize();
    }

    void _SetPos()
    {
        // Puts the currency sprite just right of the rendered discount price. The offset is label
        // width in local units plus a 5-unit gap plus half the sprite's scale. Example:
        // relativeSize.x 3, scale 20, label x 10 and sprite scale 30 give 10 + 65 + 15 = 90.
        float relativeWidth = _discountPriceLabel.relativeSize.x * _discountPriceLabel.transform.localScale.x + 5.0f;
        _yuanBaoSprite.transform.localPosition = new Vector3(_discountPriceLabel.transform.localPosition.x + relativeWidth + _yuanBaoSprite.transform.localScale.x / 2, _yuanBaoSprite.transform.localPosition.y, _yuanBaoSprite.transform.localPosition.z);
    }

    /// <summary>
    /// Any status other than 0 or 1 leaves the button label empty.
    /// </summary>
    void _SetButtonText(byte status)
    {
        string buttonText = string.Empty;
        switch (status)
        {
            case 0:
                buttonText = GameApp.GetLocalization().GetText("UILocal", "62");  //购买
                break;
            case 1:
                buttonText = GameApp.GetLocalization().GetText("UILocal", "50218");  //已售罄
                break;
        }
        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = buttonText;
    }

    void _SetButtonStatus(bool status)
    {

        if (status)
        {
            _buyBtn.transform.Find("Background").GetComponent<UISprite>().spriteName = "HongSeAnNiu";
        }
        else
        {
            _buyBtn.transform.Find("Background").GetComponent<UISprite>().spriteName = "HuiSeAnNiu";
        }

        // Disabling the collider keeps clicks from reaching the button, so the grey state is also
        // non-interactive.
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    void _SetDeleteSize()
    {
        // Stretches the strike-through sprite to the original price label's rendered width so it
        // spans the whole number.
        float width = _originalPriceLabel.relativeSize.x * _originalPriceLabel.transform.localScale.x;

        _deleteSprite.transform.localScale = new Vector3(width,_deleteSprite.transform.localScale.y, _deleteSprite.transform.localScale.z);
    }
}
