/*
 * Purchase dialog offering four quantity and price options for one currency, along with the
 * player's balance of that currency. On each open it stores itself as the shared instance if none
 * is set, finds its widgets, builds the option rows, wires the buy and cancel buttons and
 * subscribes to the main role's currency change events, which OnClose removes. The host fills rows
 * through SetConsumeData, which also fixes the currency shown; the checked row's index is tracked
 * from tab events, and the buy button passes that row's price and count to OnPayConfirm. Any
 * currency change re-renders the balance for the last currency type.
 */
using UnityEngine;

public class ShopWnd : BaseWnd
{
    /// <summary>
    /// Handler type that receives the chosen row's price and count.
    /// </summary>
    public delegate void ConsumeDelegate(int prize, int num);
    private GameObject goShade;
    private UILabel lblShopType;
    private GameObject goSelectionTemplate;

    /// <summary>
    /// One option row: its price, count, tab, labels and currency icon.
    /// </summary>
    private struct ConsumeSelection
    {
        public int prize;
        public int num;
        public InfoTab tab;
        public UILabel lblPrize;
        public UILabel lblNum;
        public UISprite currencyIcon;
    }

    private ConsumeSelection[] consumeSelections;
    /// <summary>
    /// Index of the checked row; it starts at 0, matching the first row being checked by default.
    /// </summary>
    private int selectedConsumeIndex;
    public ConsumeDelegate OnPayConfirm;
    public UILabel hasDiamond;
    public UISprite CurrencySprite;

    private UILabel _currencyCaption;
    /// <summary>
    /// Last clamped currency type from SetConsumeData, 0 to 3; reused when a balance change event
    /// fires.
    /// </summary>
    private int _currencyType;
    #region Window Override
    /// <summary>
    /// Assigned only on the first open and not cleared in OnClose, so it keeps pointing at the
    /// first window opened.
    /// </summary>
    private static ShopWnd instance = null;
    public static ShopWnd Instance
    {
        get
        {
            return instance;
        }
    }
    protected override void OnOpen()
    {
        if(instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();
        _RegDelegate();
    }

    protected override void OnClose()
    {
        _RemoveDelegate();
        base.OnClose();
    }
    #endregion
    private void AddReference()
    {
        // Each lookup runs only while its field is null, so reopening keeps the widgets already
        // found.
        if (null == goShade)
        {
            goShade = WndRootGameobject.transform.Find("ShopWnd/Shade").gameObject;
            AddStretch(goShade);
        }
        if (null == lblShopType)
        {
            lblShopType = WndRootGameobject.transform.Find("ShopWnd/Back/ShopTypeLabel").GetComponent<UILabel>();
        }
        if (null == goSelectionTemplate)
        {
            goSelectionTemplate = WndRootGameobject.transform.Find("ShopWnd/BuyNumSelection/Checkbox").gameObject;
        }
        if (null == hasDiamond)
        {
            hasDiamond = WndRootGameobject.transform.Find("ShopWnd/HasDiamond/LabelNum").GetComponent<UILabel>();
        }
        if (null == CurrencySprite)
        {
            CurrencySprite = WndRootGameobject.transform.Find("ShopWnd/HasDiamond/IconDiamand").GetComponent<UISprite>();
        }
        if (null == _currencyCaption)
        {
            _currencyCaption = WndRootGameobject.transform.Find("ShopWnd/HasDiamond/Label").GetComponent<UILabel>();
        }


        // The array is reset here, so every call builds it anew with four rows.
        consumeSelections = null;
        if (consumeSelections == null)
        {
            consumeSelections = new ConsumeSelection[4];
            InfoTab tab = null;
            for (int i = 0; i < consumeSelections.Length; ++i)
            {
                // Row 0 reuses the template itself and starts checked; rows 1 to 3 are clones
                // under the same parent, each 55 units lower, so row 3 sits 165 below the
                // template.
                if (i == 0)
                {
                    tab = goSelectionTemplate.GetComponent<InfoTab>();
                    tab.GetComponent<UICheckbox>().startsChecked = true;
                }
                else
                {
                    tab = NGUITools.AddChild(goSelectionTemplate.transform.parent.gameObject, goSelectionTemplate).GetComponent<InfoTab>();
                    Vector3 p = goSelectionTemplate.transform.localPosition;
                    p.y -= i * 55;
                    tab.transform.localPosition = p;
                    tab.GetComponent<UICheckbox>().startsChecked = false;
                }
                tab.tabIndex = i;
                // Placeholder values equal to the row index until SetConsumeData overwrites them.
                consumeSelections[i].prize = i;
                consumeSelections[i].num = i;
                consumeSelections[i].tab = tab;
                consumeSelections[i].lblNum = tab.transform.Find("NumLabel").GetComponent<UILabel>();
                consumeSelections[i].lblPrize = tab.transform.Find("PrizeLabel").GetComponent<UILabel>();
                consumeSelections[i].currencyIcon = tab.transform.Find("CurrencyIcon").GetComponent<UISprite>();
                consumeSelections[i].lblNum.text = consumeSelections[i].num.ToString();
                consumeSelections[i].lblPrize.text = consumeSelections[i].prize.ToString();
                // Tab state changes report the row index to OnBuyNumChange.
                consumeSelections[i].tab.onTabStateChange += OnBuyNumChange;
            }
        }
    }
    public void SetShopType(string textId)
    {
        string descText = GameApp.GetLocalization().GetText("UILocal", textId);
        // When localization returns the literal "no string", the id itself is shown as the title.
        if (descText.Equals("no string")) lblShopType.text = textId;
        else lblShopType.text = descText;
    }
    public void AddShopWndZOffset(float offset)
    {
        // Moves the inner ShopWnd object along z by the offset; for example, an offset of -10
        // moves z from 0 to -10.
        Transform go = WndRootGameobject.transform.Find("ShopWnd");
        Vector3 pos = go.localPosition;
        pos.z += offset;
        go.localPosition = pos;
    }
    //刷新数据。
    //绑定数目
    private void _Reflesh(int num)
    {
        // The changed amount is ignored; the current balance is read again from the main role for
        // the stored currency type.
        _SetNum(_currencyType);
    }
    private void _RefleshShort(ushort num)
    {
        _SetNum(_currencyType);
    }
    //注册委托
    private void _RegDelegate()
    {
        MainRole dele = GameApp.GetMainRole();
        dele.OntDiamondNumChanged += _Reflesh;
        dele.OnGoldChanged += _Reflesh;
        dele.OnKillMonsForgeChanged += _Reflesh;
        dele.OnIPrestigeChanged += _Reflesh;
    }
    //移除委托
    private void _RemoveDelegate()
    {
        MainRole dele = GameApp.GetMainRole();
        dele.OntDiamondNumChanged -= _Reflesh;
        dele.OnGoldChanged -= _Reflesh;
        dele.OnKillMonsForgeChanged -= _Reflesh;
        dele.OnIPrestigeChanged -= _Reflesh;
    }
    //绑定数目和标题。
    private void _SetNum(int currencyType)
    {
        string strText = string.Empty;
        // Each case shows the role's balance for the currency, a localized caption formatted with
        // an empty argument, and the matching icon; the default case uses gold and does not format
        // the caption.
        switch (currencyType)
        {
            case 0://金币
                SetHasDiamond(GameApp.GetMainRole().Gold);
                strText = GameApp.GetLocalization().GetText("UILocal", "50004");
                strText = string.Format(strText, string.Empty);
                CurrencySprite.spriteName = "jinbi70";
                break;
            case 1://元宝
                strText = GameApp.GetLocalization().GetText("UILocal", "50005");
                strText = string.Format(strText, string.Empty);
                SetHasDiamond(GameApp.GetMainRole().DiamondNum);
                CurrencySprite.spriteName = "yuanbao70";
                break;
            case 2://降魔令
                strText = GameApp.GetLocalization().GetText("UILocal", "50341");
                strText = string.Format(strText, string.Empty);
                SetHasDiamond((int)GameApp.GetMainRole().KILL_MONS_FORGE);
                CurrencySprite.spriteName = "xiangmoling70";
                break;
            case 3://声望
                strText = GameApp.GetLocalization().GetText("UILocal", "50340");
                strText = string.Format(strText, string.Empty);
                SetHasDiamond(GameApp.GetMainRole().IPrestige);
                CurrencySprite.spriteName = "shengwang70";
                break;
            default:
                SetHasDiamond(GameApp.GetMainRole().Gold);
                strText = GameApp.GetLocalization().GetText("UILocal", "50004");
                SetHasDiamond(GameApp.GetMainRole().Gold);
                CurrencySprite.spriteName = "jinbi70";
                break;
        }
        _currencyCaption.text = strText;
    }

    //绑定拥有
    public void SetHasDiamond(int hasNum)
    {
        // The balance label may be absent; then nothing is written.
        if (null != hasDiamond)
        {
           hasDiamond.text = hasNum.ToString();
        }
    }
    public void SetConsumeData(int index, int prize, int num, int currencyType)
    {
        //限制转换成有效数值，防止表转换时出错。
        currencyType = Mathf.Clamp(currencyType, 0, 3);
        //记录当前货币类型
        _currencyType = currencyType;
        // After clamping, an input of 7 becomes 3 and -1 becomes 0, so this method never reaches
        // either default branch.
        string strIconName = string.Empty;
        switch (currencyType)
        {
            case 0://金币
                strIconName = "jinbi70";
                consumeSelections[index].currencyIcon.transform.localScale = new Vector3(26, 26, 1);
                break;
            case 1://元宝
                strIconName = "yuanbao70";
                consumeSelections[index].currencyIcon.transform.localScale = new Vector3(26, 26, 1); 
                break;
            case 2://降魔令
                strIconName = "xiangmoling70";
                consumeSelections[index].currencyIcon.transform.localScale = new Vector3(26, 26, 1); 
                break;
            case 3://声望
                strIconName = "shengwang70";
                consumeSelections[index].currencyIcon.transform.localScale = new Vector3(26, 26, 1); 
                break;
            default:
                strIconName = "jinbi70";
                consumeSelections[index].currencyIcon.transform.localScale = new Vector3(26, 26, 1); 
                break;
        }

        // index must be 0 to 3 because the array holds four rows; each call also resets the shared
        // caption and balance through _SetNum, so the last call's currency wins.
        consumeSelections[index].prize = prize;
        consumeSelections[index].num = num;
        consumeSelections[index].lblNum.text = consumeSelections[index].num.ToString();
        consumeSelections[index].lblPrize.text = consumeSelections[index].prize.ToString();
        consumeSelections[index].currencyIcon.spriteName = strIconName;
        _SetNum(currencyType);
    }


    private void AddEventListener()
    {
        GameObject go = WndRootGameobject.transform.Find("ShopWnd/BuyButton").gameObject;
        UIEventListener.Get(go).onClick += OnBtnBuyClicked;
        go = WndRootGameobject.transform.Find("ShopWnd/CancelButton").gameObject;
        UIEventListener.Get(go).onClick += OnBtnCancelClicked;
    }

    /// <summary>
    /// Only a tab turning on updates the selection; turning off is ignored.
    /// </summary>
    private void OnBuyNumChange(GameObject go, bool state, int tabIndex)
    {
        if (state)
        {
            selectedConsumeIndex = tabIndex;
        }

    }

    private void OnBtnBuyClicked(GameObject go)
    {
        // Nothing happens unless a handler is assigned.
        if (OnPayConfirm != null)
        {
            OnPayConfirm(consumeSelections[selectedConsumeIndex].prize, consumeSelections[selectedConsumeIndex].num);
        }
    }

    private void _hideWhenIconShow( ) 
	{
		SetActive(false);
	}
	
	private void _showWhenIconHidden() 
	{
		SetActive(true);
	}
	private void OnBtnCancelClicked(GameObject go)
    {
        CloseWnd();
    }

    //增加拉伸脚本到go后边
    private void AddStretch(GameObject go)
    {
        // Reuses an existing UIStretch or adds one, then binds it to the UI camera.
        UIStretch stretch = go.GetComponent<UIStretch>();
        if (null == stretch)
        {
            stretch = go.AddComponent<UIStretch>();
        }
        stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
        //NGUI 拉伸 
        stretch.style = UIStretch.Style.Both;
        //按照 960*640 像素来拉伸
        stretch.initialSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
        // Both sizes are the object's scale divided by 960 and 640; for example, a shade scaled
        // 480 by 320 gets (0.5, 0.5).
        stretch.relativeSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
    }
}
