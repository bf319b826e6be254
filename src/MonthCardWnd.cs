/*
 * Builds the pieces of the month card panel. MonthCardItemTemplate is one card that can be bought:
 * it shows its price, whether it is already bought, and whether it is selected.
 * MonthCardRewardComponent clones reward rows and captions into a UIGrid, for a card and for
 * several other activity lists. MonthCardTemplate is one reward row whose icons, description and
 * claim button follow whether the role owns the card and has claimed the reward. Each
 * MonoBehaviour needs Init called before SetData, because Init finds the child widgets that later
 * calls write to. Purchase and claim clicks open WaitingWnd and send a network request only when
 * that window is not already open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One card entry in the purchase list. Init finds its children and loads three localized strings.
/// SetData then shows the cost, and SetAlreadyBuyText and SetSelected set the button text, the
/// background and whether the button can be clicked.
/// </summary>
public class MonthCardItemTemplate : MonoBehaviour
{
    public delegate void ObjDelegate(byte type);
    /// <summary>
    /// Invoked with the card's ID when its icon is clicked; if no listener is set, the click does
    /// nothing.
    /// </summary>
    public ObjDelegate OnSelected;

    private string msgAlreday = string.Empty;
    private string msgNotAlreday = string.Empty;
    private string buyTipText = string.Empty;

    /// <summary>
    /// Set by SetAlreadyBuyText; when true, a buy click shows the card's notice instead of sending
    /// a request.
    /// </summary>
    private bool AlreadyBuy = false;

    private UILabel buyStatusLabel;

    private UILabel buyTips;

    private UISprite _Icon;
    private UILabel _NameLabel;
    private UILabel _NumLabel;
    private GameObject _buyBtn;
    private DBMonthCardItemData _data;

    private UISprite _BGSprite;
    private UISprite _tipIcon;
    private UISprite _yhBGSprite;
    private UISprite _btnBackground;

    public DBMonthCardItemData Data { get { return _data; } }

    /// <summary>
    /// Must run before any other member is used: every label and sprite field stays null until
    /// these Find calls succeed, and a missing child path throws here.
    /// </summary>
    public void Init()
    {
        _Icon = transform.Find("Icon/IconSprite").GetComponent<UISprite>();
        _NameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
        _NumLabel = transform.Find("Price/MoneyLabel").GetComponent<UILabel>();
        _BGSprite = transform.Find("BackGround").GetComponent<UISprite>();
        _tipIcon = transform.Find("YouHui/BG").GetComponent<UISprite>();
        _yhBGSprite = transform.Find("YouHui/BGSprite").GetComponent<UISprite>();        
        _btnBackground = transform.Find("StartButton/Background").GetComponent<UISprite>();
        _buyBtn = transform.Find("StartButton").gameObject;
        // The buy button and the icon each get their own handler: the button buys, while the icon
        // only reports that it was selected.
        UIEventListener.Get(_buyBtn.gameObject).onClick = _BuyBtnOnClick;
        UIEventListener.Get(_Icon.gameObject).onClick = _OnClick;
        buyStatusLabel = transform.Find("StartButton/MoneyLabel").GetComponent<UILabel>();
        buyTips = transform.Find("Price/MoneyCaption").GetComponent<UILabel>();
        msgAlreday = GameApp.GetLocalization().GetText("UILocal", 28145);
        msgNotAlreday = GameApp.GetLocalization().GetText("UILocal", 28146);
        buyTipText = GameApp.GetLocalization().GetText("UILocal", 28384);

    }

    public void SetData(DBMonthCardItemData data)
    {
        _data = data;
        _BindItem();
    }

    /// <summary>
    /// Only the selected card has a clickable buy button, since the collider is enabled exactly
    /// when isSelected is true.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
		if(isSelected)
		{
            _SetHightLight();
		}
		else
		{
            _SetLowLight();
		}
        _buyBtn.GetComponent<BoxCollider>().enabled = isSelected;
    }

    private void _SetLowLight()
    {
        _BGSprite.spriteName = "yuekadiban(9)";
    }
    private void _SetHightLight()
    {
        _BGSprite.spriteName = "yuekadibanxuanzhong(9)";
    }

    private void _OnClick(GameObject go)
    {
        if(OnSelected != null)
        {
            OnSelected(_data.ID);
        }
    }

    private void _BindItem()
    {
        // The cost is turned into a string and passed through CommonFunc.GetMoneyFomat for
        // display.
        string costStr = _data.Cost.ToString();
        _NumLabel.text = CommonFunc.GetMoneyFomat(costStr);
    }

    /// <summary>
    /// Picks a localized notice by card ID. IDs other than 1, 2 and 3 leave valueStr empty, so the
    /// popup shows an empty message.
    /// </summary>
    private void _ShowValidMSG()
    {
        string valueStr = string.Empty;
        if (_data.ID == 1)
        {
            valueStr = GameApp.GetLocalization().GetText("UILocal", "50247");
        }
        else if (_data.ID == 2)
        {
            valueStr = GameApp.GetLocalization().GetText("UILocal", "50248");
        }
        else if (_data.ID == 3)
        {
            valueStr = GameApp.GetLocalization().GetText("UILocal", "50249");
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(valueStr, true, null);
    }

    private bool _IsVallid()
    {
        bool isVallid = MonthCardManager.IsValid(_data.ID);
        return isVallid;
    }

    /// <summary>
    /// The caption under the price is reset on every call; only the button label depends on
    /// isAlreadyBuy.
    /// </summary>
    public void SetAlreadyBuyText(bool isAlreadyBuy)
    {
        AlreadyBuy = isAlreadyBuy;
        buyTips.text = buyTipText;
        if (AlreadyBuy)
        {
            buyStatusLabel.text = msgAlreday;
        }
        else
        {
            
            buyStatusLabel.text = msgNotAlreday;
        }
    }

    /// <summary>
    /// Shows the card notice when MonthCardManager reports this card as valid; otherwise it returns
    /// without any other effect.
    /// </summary>
    public void RequestBuy()
    {
        if (_IsVallid())
        {
            _ShowValidMSG();
            return;
        }
    }

    private void _RequestCheckTime()
    {
		// Skipping while WaitingWnd is already open keeps a second request from being sent while
		// one is still pending.
		if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			GameApp.GetNetManager().ReqDoCGReqWeekMonthVip(_data.ID);
		}
    }

    /// <summary>
    /// An already-bought card never reaches the network request; the user sees the per-ID notice
    /// instead.
    /// </summary>
    private void _BuyBtnOnClick(GameObject go)
    {
        if (AlreadyBuy)
        {
            _ShowValidMSG();
            return;
        }
        _RequestCheckTime();
    }
}


/// <summary>
/// Fills one UIGrid with clones of two prefab objects: reward rows, and one caption per card.
/// SetGrid, SetPrefareObj and SetTextObj must be called before any binding method, because every
/// binding method clones into _grid.
/// </summary>
public class MonthCardRewardComponent
{
    private GameObject _itemPrefareObj;
    private GameObject _textPrefareObj;
    private UIGrid _grid;
    private DBMonthCardItemData _data;

    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;

    /// <summary>
    /// Reward rows keyed by the reward entry's rewardType, so there is one row per type and later
    /// binds update that row in place.
    /// </summary>
    private Dictionary<byte, MonthCardTemplate> _dic = new Dictionary<byte, MonthCardTemplate>();
    /// <summary>
    /// Caption objects keyed by card ID; at most one caption is created for each ID.
    /// </summary>
    private Dictionary<byte, GameObject> _dicTextObj = new Dictionary<byte, GameObject>();

    /// <summary>
    /// The type must already have a row from SetData; an unknown key makes the dictionary throw
    /// KeyNotFoundException.
    /// </summary>
    public void Reflesh(byte rewardType)
    {
        _dic[rewardType].Reflesh();
    }

    public void SetGrid(UIGrid grid)
    {
        _grid = grid;
    }

    public void SetPrefareObj(GameObject itemPrefareObj)
    {
        _itemPrefareObj = itemPrefareObj;
    }
    public void SetTextObj(GameObject itemObj)
    {
        _textPrefareObj = itemObj;
    }

    public void SetData(DBMonthCardItemData data)
    {
        _data = data;
        _BindItem(data);
    }

    /// <summary>
    /// The caption key depends on the card ID, and IDs outside 1 to 4 keep an empty caption. The
    /// object is named from the ID padded to seven digits, e.g. ID 2 gives "0000002".
    /// </summary>
    private void _AddItemText()
    {
        string caption = string.Empty;

        if (_data.ID == 2)
        {
            caption = GameApp.GetLocalization().GetText("UILocal", "50381");
        }
        else if (_data.ID == 1)
        {
            caption = GameApp.GetLocalization().GetText("UILocal", "50382");
        }
        else if (_data.ID == 3)
        {
            caption = GameApp.GetLocalization().GetText("UILocal", "50511");
        }
        else if (_data.ID == 4)
        {
            caption = GameApp.GetLocalization().GetText("UILocal", "50252");
        }
        if (!_dicTextObj.ContainsKey(_data.ID))
        {
            var go = NGUITools.AddChild(_grid.gameObject, _textPrefareObj);
            go.name = _data.ID.ToString("D7");
            go.transform.Find("Label").GetComponent<UILabel>().text = caption;
            _dicTextObj[_data.ID] = go;
        }
    }

    private void _BindItem(DBMonthCardItemData data)
    {
        // The prefab is switched on only while cloning so the clones come out active, then
        // switched off again so the prefab itself is hidden.
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            // Reward entries whose inner award list is empty get no row.
            if (data.AwardList[i].AwardList.Count > 0)
            {
                _AddItem(data.AwardList[i], _itemPrefareObj);
            }
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);



        NGUITools.SetActive(_textPrefareObj.gameObject, true);
        _AddItemText();
        NGUITools.SetActive(_textPrefareObj.gameObject, false);


    }

    private void _AddItem(DBMonthCardRewardItemData data, GameObject itemPrefareObj)
    {
        // A new rewardType creates a row; a type already in _dic is only rebound with the new
        // data.
        if (!_dic.ContainsKey(data.rewardType))
        {
            //交换顺序，显示解决势力战经验加成
            int rewardType = data.rewardType;
            // The swapped value only affects the object name: 2 becomes "00000003" and every other
            // type becomes "00000002". The dictionary below is still keyed by the unswapped
            // data.rewardType.
            if (rewardType == 2)
            {
                rewardType = 3;
            }
            else
            {
                rewardType = 2;
            }
            
            var go = NGUITools.AddChild(_grid.gameObject, itemPrefareObj);
            go.name = rewardType.ToString("D8");
            var template = go.GetComponent<MonthCardTemplate>();
            template.Init();
            // The card ID is passed as the row's card type, which MonthCardTemplate uses to
            // compute its reward state index and its ownership checks.
            template.SetData(_data.ID, data);
            template.OnClick = _OnClick;
            _grid.Reposition();
            _dic[data.rewardType] = template;

        }
        else
        {
            _dic[data.rewardType].SetData(_data.ID, data);
        }        
    }

    /// <summary>
    /// Rebuilds the weekend recharge list. Every unit already registered with the
    /// WeekendRechargeComponent singleton is destroyed and the list is cleared. Then the stored
    /// card ID is set to 5 and one WeekendUnit is added for each award entry.
    /// </summary>
    public void _BindWeekendItem(DBMonthCardItemData data)
    {
        foreach (var item in WeekendRechargeComponent.Instance.myGrowUpCardTemplateLi)
        {
            if (item != null)
            {
                GameObject.DestroyImmediate(item.gameObject);
            }
        }
        WeekendRechargeComponent.Instance.myGrowUpCardTemplateLi.Clear();

        // The list was just cleared, so this count check returns early only when data.AwardList is
        // empty.
        if (WeekendRechargeComponent.Instance != null)
        {
            if (data.AwardList.Count == WeekendRechargeComponent.Instance.myGrowUpCardTemplateLi.Count)
            {
                return;
            }
        }
        

        _data = data;
        _data.ID = 5;
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            _AddWeekendItem(data.AwardList[i], _itemPrefareObj);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);



        NGUITools.SetActive(_textPrefareObj.gameObject, true);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);


    }

    /// <summary>
    /// Same rebuild as _BindWeekendItem, but for ChongJiComponent, with the card ID set to 7 and
    /// ChongJiUnit clones.
    /// </summary>
    public void _BindChongJiItem(DBMonthCardItemData data)
    {
        foreach (var item in ChongJiComponent.Instance.myGrowUpCardTemplateLi)
        {
            if (item != null)
            {
                GameObject.DestroyImmediate(item.gameObject);
            }
        }
        ChongJiComponent.Instance.myGrowUpCardTemplateLi.Clear();

        if (ChongJiComponent.Instance != null)
        {
            if (data.AwardList.Count == ChongJiComponent.Instance.myGrowUpCardTemplateLi.Count)
            {
                return;
            }
        }

        _data = data;
        _data.ID = 7;
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            _AddChongJiItem(data.AwardList[i], _itemPrefareObj);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);



        NGUITools.SetActive(_textPrefareObj.gameObject, true);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);


    }

    /// <summary>
    /// Same rebuild for RechargeSumDayComponent with card ID 6; unlike the other rebuilds, it does
    /// not switch the caption prefab on and off.
    /// </summary>
    public void _BindRechargeSumItem(DBMonthCardItemData data)
    {
        foreach (var item in RechargeSumDayComponent.Instance.myGrowUpCardTemplateLi)
        {
            if (item != null)
            {
                GameObject.DestroyImmediate(item.gameObject);
            }
        }
        RechargeSumDayComponent.Instance.myGrowUpCardTemplateLi.Clear();

        if (RechargeSumDayComponent.Instance != null)
        {
            if (data.AwardList.Count == RechargeSumDayComponent.Instance.myGrowUpCardTemplateLi.Count)
            {
                return;
            }
        }


        _data = data;
        _data.ID = 6;
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            _AddRechargeSumItem(data.AwardList[i], _itemPrefareObj);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        
    }

    /// <summary>
    /// Same rebuild for GrowUpComponent with card ID 4, creating GrowUpCardTemplate units.
    /// </summary>
    public void _BindGrowUpItem(DBMonthCardItemData data)
    {
        foreach (var item in GrowUpComponent.Instance.myGrowUpCardTemplateLi)
        {
            if (item != null)
            {
                GameObject.DestroyImmediate(item.gameObject);
            }
        }
        GrowUpComponent.Instance.myGrowUpCardTemplateLi.Clear();

        if (GrowUpComponent.Instance != null)
        {
            if (data.AwardList.Count == GrowUpComponent.Instance.myGrowUpCardTemplateLi.Count)
            {
                return;
            }
        }
                

        _data = data; 
        _data.ID = 4;
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            _AddGrowUpItem(data.AwardList[i], _itemPrefareObj);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);



        NGUITools.SetActive(_textPrefareObj.gameObject, true);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);
    } 

    /// <summary>
    /// The clone is named by the entry's Day. The Day passed to SetData is cast to byte, so in an
    /// unchecked context a Day of 256 arrives as 0.
    /// </summary>
    public void _AddGrowUpItem(DBMonthCardRewardItemData data, GameObject itemPrefareObj)
    {
        var go = NGUITools.AddChild(_grid.gameObject, itemPrefareObj);
        go.name = data.Day.ToString();
        var template = go.GetComponent<GrowUpCardTemplate>();
        template.Init();
        template.SetData((byte)data.Day, data);

        // Each add repositions the grid, so the layout is up to date after every single insert.
        _grid.Reposition();
        GrowUpComponent.Instance.myGrowUpCardTemplateLi.Add(template);
    }

    public void _AddWeekendItem(DBMonthCardRewardItemData data, GameObject itemPrefareObj)
    {
        var go = NGUITools.AddChild(_grid.gameObject, itemPrefareObj);
        go.name = data.Day.ToString();
        var template = go.GetComponent<WeekendUnit>();
        template.Init();
        // Unit clicks are forwarded through this component's OnClick, the same way as for the
        // month card reward rows.
        template.OnClick = _OnClick;
        template.SetData(data);
        _grid.Reposition();
        WeekendRechargeComponent.Instance.myGrowUpCardTemplateLi.Add(template);
    }

    public void _AddChongJiItem(DBMonthCardRewardItemData data, GameObject itemPrefareObj)
    {
        var go = NGUITools.AddChild(_grid.gameObject, itemPrefareObj);
        go.name = data.Day.ToString();
        var template = go.GetComponent<ChongJiUnit>();
        template.Init();
        template.OnClick = _OnClick;
        template.SetData(data);
        _grid.Reposition();
        ChongJiComponent.Instance.myGrowUpCardTemplateLi.Add(template);
    }
    public void _AddRechargeSumItem(DBMonthCardRewardItemData data, GameObject itemPrefareObj)
    {
        var go = NGUITools.AddChild(_grid.gameObject, itemPrefareObj);
        go.name = data.Day.ToString();
        var template = go.GetComponent<RechargeSumUnit>();
        template.Init();
        template.OnClick = _OnClick;
        template.SetData(data);
        _grid.Reposition();
        RechargeSumDayComponent.Instance.myGrowUpCardTemplateLi.Add(template);
    }

    private void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }


    /// <summary>
    /// Shows or hides every month card row and caption; the grid is laid out again only when they
    /// are being shown.
    /// </summary>
    public void SetVisible(bool isvisible)
    {
        foreach (var item in _dic.Values)
        {
            NGUITools.SetActive(item.gameObject, isvisible);
        }

        foreach (var item in _dicTextObj.Values)
        {
            NGUITools.SetActive(item, isvisible);
        }

        if (isvisible)
        {
            _grid.Reposition();
        }



    }
}


/// <summary>
/// One reward row of a card. It has a row of award icons cloned from the Icon child, a localized
/// description, and a claim button whose look and clickability follow whether the role owns the
/// card and has claimed the reward.
/// </summary>
public class MonthCardTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint id);

    public UintDelegate OnClick;
    private DailySignInReardIconTemplate _itemTemplate;
    private DBMonthCardRewardItemData _data;
    private GameObject _buyBtn;

    private UILabel _descLabel;
    /// <summary>
    /// Local position of the Icon template, captured in Init; the cloned icons are laid out from
    /// it.
    /// </summary>
    Vector3 _pos = new Vector3(0, 0, 0);

    private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();

    public DBMonthCardRewardItemData Data
    {
        get
        {
            return _data;
        }
    }

    /// <summary>
    /// Card type for this row, set by SetData from the card ID; used in the reward state index and
    /// in the ownership lookups.
    /// </summary>
    private byte _type = 1; 

    /// <summary>
    /// Must run before SetData: it captures the template position and hides the template so only
    /// the clones are visible.
    /// </summary>
    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
        _descLabel = transform.Find("DescLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;

        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void Reflesh()
    {
        _BindItem();
    }

    public void SetData(byte type, DBMonthCardRewardItemData data)
    {
        _type = type;
        _data = data;

        // The template is switched on only while cloning so that the clones start active.
        NGUITools.SetActive(_itemTemplate.gameObject, true);
        // One icon per award index, spaced 100 units apart on x from the template, e.g. index 2
        // sits at _pos.x + 200. Indices already in _dic are left as they are, so a repeat call
        // only adds icons for new indices.
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            if (!_dic.ContainsKey((ushort)i))
            {
                var go = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                var template = go.GetComponent<DailySignInReardIconTemplate>();
                template.Init();
                template.SetData(data.AwardList[i], string.Empty);
                template.OnClick = _OnClick;
                template.transform.localPosition = new Vector3(_pos.x + (i * 100), _pos.y, _pos.z);
                template.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = template;
            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);
        _BindItem();
    }



    private void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    private void _BindItem()
    {
        // The state index combines both values, three per card type. For example, type 2 with
        // rewardType 3 gives 3 + 3 * 1 = 6, and the description key becomes 6 + 50512 - 1 = 50517.
        byte rewardState = (byte)(_data.rewardType + 3 * (_type - 1));

        var index = (rewardState + 50512 - 1).ToString();

        string desc = GameApp.GetLocalization().GetText("UILocal", index);

        // Only rewardType 3 fills a placeholder in the text, and it fills it with the value 3
        // itself.
        if (_data.rewardType == 3)
        {
            desc = string.Format(desc, _data.rewardType);
        }

        _descLabel.text = desc;
        string buttonLabelStr = string.Empty;

        // Button state: if the role does not own the card, the button is disabled. If it does, the
        // button is enabled only when the reward is neither claimed nor expired.
        bool isOpen = _IsOpen();
        if (!isOpen)
        {
            _SetButtonStatus(false);
            buttonLabelStr = GameApp.GetLocalization().GetText("UILocal", "50189");
        }
        else
        {
            if (_IsGot())
            {
                _SetButtonStatus(false);
            }
            else if (_IsExpire())
            {
                _SetButtonStatus(false);
            }
            else
            {
                _SetButtonStatus(true);
            }

        }

        // The label ignores expiry: an owned card shows the claimed text when the status is 2, and
        // the claim text otherwise, even when expired and disabled.
        if (isOpen)
        {
            if (_IsGot())
            {
                buttonLabelStr = GameApp.GetLocalization().GetText("UILocal", "50100");
            }
            else
            {
                buttonLabelStr = GameApp.GetLocalization().GetText("UILocal", "50170");
            }
        }
        else
        {
            buttonLabelStr = GameApp.GetLocalization().GetText("UILocal", "50189");
        }

        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = buttonLabelStr;

        _SetButtonActive();
    }

    private void _SetButtonActive()
    {
        // Rows with rewardType 2 never show the button.
        bool isActive = !(_data.rewardType == 2);
        NGUITools.SetActive(_buyBtn.gameObject, isActive);
    }

    /// <summary>
    /// Rewards with a positive Day check expiry for that reward entry; a Day of 0 or less checks
    /// expiry by card type.
    /// </summary>
    private bool _IsExpire(uint fromSecondes)
    {
        if (_data.Day > 0)
        {
            return MonthCardManager.IsExpire(_data, fromSecondes);
        }
        else
        {
            return MonthCardManager.IsExpire(_type, fromSecondes);
        }
    }

    /// <summary>
    /// Returns 0 when the role does not hold this card type; otherwise returns the seconds value
    /// MonthCardManager derives from the card's start time.
    /// </summary>
    private uint _GetTime(byte cardType)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            uint statTime = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            return _GetSecodes(cardType, statTime);
        }
        return 0;
    }

    private uint _GetSecodes(byte cardType,uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }

    /// <summary>
    /// A status of exactly 2 for the combined index counts as claimed; any other value counts as
    /// not claimed.
    /// </summary>
    private bool _IsGot()
    {
        byte rewardState = (byte)(_data.rewardType + 3 * (_type - 1));
        if(RoleMonthCard.Instance().GetStatus(rewardState) == 2)
        {
            return true;
        }

        return false;
    }

    private bool _IsOpen() 
    {
        return _IsOpen(_type);
    }

    /// <summary>
    /// A card type counts as open only when the role's flag for it is exactly 1.
    /// </summary>
    private bool _IsOpen(byte cardType)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            return true;
        }
        return  false;
    }

    /// <summary>
    /// Expiry is checked only for an owned card; an unowned card is reported as not expired.
    /// </summary>
    private bool _IsExpireOftype(byte cardType)
    {     
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            uint statTime = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            if (_IsExpire(statTime))
            {
                return true;
            }
        }
        return false;
    }

    private bool _IsExpire()
    {
        if (_IsExpireOftype(_type))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The sprite and the collider change together, so a greyed-out button also stops taking
    /// clicks.
    /// </summary>
    private void _SetButtonStatus(bool status)
    {
        if (status)
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        }
        else
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        } 
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    private bool _IsValueEnabled()
    {
        byte rewardState = (byte)(_data.rewardType + 3 * (_type - 1));

        return RoleMonthCard.Instance().IsEnable(rewardState);
    }

    /// <summary>
    /// The collider is switched off even when no request is sent. It comes back on only when
    /// _BindItem runs again through Reflesh or SetData and the reward can still be claimed.
    /// </summary>
    private void _OnBuy(GameObject go)
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqDoActiWeekMonthVip(_type, _data.rewardType);
        }
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
    }

}
