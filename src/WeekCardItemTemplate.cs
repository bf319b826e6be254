/*
 * A card banner item with a price, a description and a buy button. Init finds the widgets, hooks
 * the button and icon clicks, loads three localized strings and fills the description from the
 * activity config. SetData stores a DBMonthCardItemData and refreshes the price label and the
 * button collider. A buy click opens the waiting window and sends a time check for the card ID;
 * the owning panel later calls RequestBuy when the reply arrives. An icon click reports the card
 * ID through OnSelected.
 */
using UnityEngine;

public class WeekCardItemTemplate : MonoBehaviour
{
    /// <summary>
    /// These three strings are loaded in Init and read only by SetAlreadyBuyText.
    /// </summary>
    private string msgAlreday = string.Empty;
    private string msgNotAlreday = string.Empty;
    private string buyTipText = string.Empty;

    UISprite _Icon;
    UILabel _NameLabel;
    UILabel _NumLabel;
    public GameObject _buyBtn;
    DBMonthCardItemData _data;
    UISprite _BGSprite;
    UISprite _tipIcon;

    UISprite _yhBGSprite;

	UISprite _btnBackground;

    public UISprite BuyTextSpr;
    public UILabel BuyTextLabel;

    UILabel buyTips;

    public DBMonthCardItemData Data
    {
        get { return _data; }
    }

    bool AlreadyBuy;

    UILabel _descLabel;

    public delegate void ObjDelegate(byte type);
    public ObjDelegate OnSelected;

    public void Init()
    {
        _Icon = transform.Find("Icon/IconSprite").GetComponent<UISprite>();
        _NameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
        _NumLabel = transform.Find("Price/MoneyLabel").GetComponent<UILabel>();
        _BGSprite = transform.Find("BackGround").GetComponent<UISprite>();
        _tipIcon = transform.Find("YouHui/BG").GetComponent<UISprite>();
        _yhBGSprite = transform.Find("YouHui/BGSprite").GetComponent<UISprite>();

        _btnBackground = transform.Find("StartButton/Background").GetComponent<UISprite>();

        _descLabel = transform.Find("Description/MoneyCaption").GetComponent<UILabel>();
        _buyBtn = transform.Find("StartButton").gameObject;
        // Optional children. When a child is absent, its field keeps any value set in the
        // inspector, or stays null.
        if (transform.Find("StartButton/BuySprite"))
        {
            BuyTextSpr = transform.Find("StartButton/BuySprite").GetComponent<UISprite>();
        }
        if (transform.Find("StartButton/MoneyLabel"))
        {
            BuyTextLabel = transform.Find("StartButton/MoneyLabel").GetComponent<UILabel>();
        }
        if (transform.Find("Price/MoneyCaption"))
        {
            buyTips = transform.Find("Price/MoneyCaption").GetComponent<UILabel>();
        }
        UIEventListener.Get(_buyBtn.gameObject).onClick = _BuyBtnOnClick;
        UIEventListener.Get(_Icon.gameObject).onClick = _OnClick;

        _SetText();

        msgAlreday = GameApp.GetLocalization().GetText("UILocal", 28145);
        msgNotAlreday = GameApp.GetLocalization().GetText("UILocal", 28146);
        buyTipText = GameApp.GetLocalization().GetText("UILocal", 28384);
    }

    /// <summary>
    /// Needs both BuyTextSpr and BuyTextLabel assigned. It hides the sprite text and shows the
    /// label text instead.
    /// </summary>
    public void disAbleSuperWeek()
    {
        BuyTextSpr.enabled = false;
        BuyTextLabel.enabled = true;
    }

	/// <summary>
	/// Needs Init to have run so the strings are loaded, and needs buyTips and BuyTextLabel to be
	/// present.
	/// </summary>
	public void SetAlreadyBuyText(bool isAlreadyBuy)
	{
        AlreadyBuy = isAlreadyBuy;
        buyTips.text = buyTipText;
        if (AlreadyBuy)
        {
            BuyTextLabel.text = msgAlreday;
        }
        else
        {
            BuyTextLabel.text = msgNotAlreday;
		}
	}

    public void SetData(DBMonthCardItemData data)
    {
        _data = data;
        _BindItem();
        _SetText();
    }

    /// <summary>
    /// Toggles only the buy button's collider; the button sprite is not changed.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
        _buyBtn.GetComponent<BoxCollider>().enabled = isSelected;
    }

    void _OnClick(GameObject go)
    {
        if (OnSelected != null)
        {
            OnSelected(_data.ID);
        }
    }
    /// <summary>
    /// The price is money-formatted only when GrowUpComponent.Instance is null; otherwise the raw
    /// cost is shown. The collider is enabled exactly when _data is not null.
    /// </summary>
    void _BindItem()
    {
        string costText = _data.Cost.ToString();

        if (GrowUpComponent.Instance == null)
        {
            _NumLabel.text = CommonFunc.GetMoneyFomat(costText);
        }
        else
        {
            _NumLabel.text = costText;
        }

        if (_data == null)
        {
            _buyBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            _buyBtn.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void _SetEnabled()
    {
        GameApp.GetMainRole().Updatem_weekVip(1);
    }

    /// <summary>
    /// Picks the message by card ID among Week, Month and SuperWeek. Any other ID pops an empty
    /// string.
    /// </summary>
    void _ShowValidMSG()
    {
        string msg = string.Empty;
        if (_data.ID == (byte)MonthCardTypeEnum.Week)
        {
            msg = GameApp.GetLocalization().GetText("UILocal", "50247");
        }
        else if (_data.ID == (byte)MonthCardTypeEnum.Month)
        {
            msg = GameApp.GetLocalization().GetText("UILocal", "50248");
        }
        else if (_data.ID == (byte)MonthCardTypeEnum.SuperWeek)
        {
            msg = GameApp.GetLocalization().GetText("UILocal", "50249");
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(msg, true);
    }

    bool _IsVallid()
    {
        bool isValid = MonthCardManager.IsValid(_data.ID);
        return isValid;
    }

    public void RequestBuy()
    {
        // When MonthCardManager reports the card as still valid, this shows the card-specific
        // message and stops.
        if (_IsVallid())
        {
            _ShowValidMSG();
            return;
        }
        string msg = GameApp.GetLocalization().GetText("UILocal", "50540");
    }

    void _RequestCheckTime()
    {
        // While the waiting window is open, further clicks send nothing. The panel's reply
        // handlers close the window again.
        if (!(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()))
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqCanBuyWeekMonthVipTimeCheck(_data.ID);
        }
    }


    /// <summary>
    /// Fills the description from the WeekCard activity config; with no config, the label keeps its
    /// old text. The public setters below do the same for other activity types.
    /// </summary>
    void _SetText()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_WeekCard);
        if (actInfo != null)
        {
            this._descLabel.text = actInfo.actDesc;
        }
    }

    public void _SetTextGrowUp()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_GrowUp);
        if (actInfo != null)
        {
            this._descLabel.text = actInfo.actDesc;
        }
    }

    public void _SetWeekendText()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_Weekend);
        if (actInfo != null)
        {
            this._descLabel.text = actInfo.actDesc;
        }
    }

    public void _SetChongJi()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongJi);
        if (actInfo != null)
        {
            this._descLabel.text = actInfo.actDesc;
        }
    }

    public void _SetRechargeText()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_RechargeSumDay);
        if (actInfo != null)
        {
            this._descLabel.text = actInfo.actDesc;
        }
    }


    void _BuyBtnOnClick(GameObject go)
    {
        _RequestCheckTime();
    }

    /// <summary>
    /// Acts only on false, which greys the sprite and disables the collider. Passing true leaves
    /// the button as it is.
    /// </summary>
    public void SetBuyBtn(bool isBuy)
    {
        if (!isBuy)
        {
            _btnBackground.spriteName = "quseanniu";
            _buyBtn.GetComponent<BoxCollider>().enabled = false;
        }

    }
}
