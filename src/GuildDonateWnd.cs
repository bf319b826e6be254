/*
 * Shows the player's gold, diamonds and guild coin, the guild's icon, badge, level and exp, and
 * three donation tiers. OnOpen builds the back button, finds the widgets and fills the guild
 * symbol once. After that, Update rewrites the currency, level and exp labels every frame from the
 * main role and GuildData, so they follow any change. Tier buttons are refreshed through
 * UpdateDonateState. Leaving asks an open MyGuildWnd to refresh before the window closes.
 */
using UnityEngine;
using System;

public class GuildDonateWnd : BaseWnd
{
    private ButtonGroup btnGroup;
    private UILabel lblGoldNum;
    private UILabel lblDiamondNum;
    private UILabel lblGuildCoinNum;
    private UISprite sprtGuildIcon;
    private UISprite sprtGuildBadge;
    private UILabel lblGuildLevel;
    private UILabel lblGuildExp;
    private UISlider sldGuildExp;
    /// <summary>
    /// Fixed at three tiers, filled in AddReference from the primary, general and ultimate child
    /// objects in that order. UpdateDonateState walks all three.
    /// </summary>
    private GuildDonateSelection[] donateSelections = new GuildDonateSelection[3];

    private static GuildDonateWnd instance = null;
    public static GuildDonateWnd Instance
    {
        get
        {
            return instance;
        }
    }

    #region WND_BASE_FUNCTION

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton((int)eFunctionButtonId.eFB_Back, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1f, false);

        // Assigned only when empty, so the static slot keeps the first window that opened.
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();
        AttachUICamera();
        // Must come after AddReference, because it writes to the widgets found there.
        LoadGuildInfo();

    }

    /// <summary>
    /// Runs every frame and depends on AddReference having filled the labels. It never touches the
    /// icon and badge, which stay as LoadGuildInfo set them.
    /// </summary>
    public override void Update()
    {
        base.Update();

        lblDiamondNum.text = GameApp.GetMainRole().DiamondNum.ToString();
        lblGoldNum.text = GameApp.GetMainRole().Gold.ToString();
        lblGuildCoinNum.text = GuildData.Instance().GuildCoin.ToString();
        lblGuildLevel.text = GuildData.Instance().MyGuildInfo.m_level.ToString();
        lblGuildExp.text = GuildData.Instance().MyGuildInfo.m_exp + "/" + GuildData.Instance().MyGuildInfo.m_upExp;
        // Exp fraction; for example, 450 out of 900 gives 0.5.
        sldGuildExp.sliderValue = (float)GuildData.Instance().MyGuildInfo.m_exp / (float)GuildData.Instance().MyGuildInfo.m_upExp;
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }
    #endregion

    /// <summary>
    /// Each lookup runs only while its field is unset, so reopening the window reuses the
    /// references found the first time.
    /// </summary>
    private void AddReference()
    {
        if (!lblGoldNum)
        {
            lblGoldNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/GoldInfo/Current").GetComponent<UILabel>();
        }
        if (!lblDiamondNum)
        {
            lblDiamondNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/DiamondInfo/Current").GetComponent<UILabel>();
        }
        if (!lblGuildCoinNum)
        {
            lblGuildCoinNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/GuildCurrencyInfo/Current").GetComponent<UILabel>();
        }
        if (!sprtGuildIcon)
        {
            sprtGuildIcon = WndRootGameobject.transform.Find("Anchor-Center/GuildLevelInfo/Symbol/Icon").GetComponent<UISprite>();
        }
        if (!sprtGuildBadge)
        {
            sprtGuildBadge = WndRootGameobject.transform.Find("Anchor-Center/GuildLevelInfo/Symbol/Badge").GetComponent<UISprite>();
        }
        if (!lblGuildLevel)
        {
            lblGuildLevel = WndRootGameobject.transform.Find("Anchor-Center/GuildLevelInfo/GuildLevelInfo/Current").GetComponent<UILabel>();
        }
        if (!lblGuildExp)
        {
            lblGuildExp = WndRootGameobject.transform.Find("Anchor-Center/GuildLevelInfo/GuildExpInfo/ExpProgressBar/Content").GetComponent<UILabel>();
        }
        if (!sldGuildExp)
        {
            sldGuildExp = WndRootGameobject.transform.Find("Anchor-Center/GuildLevelInfo/GuildExpInfo/ExpProgressBar/Progress").GetComponent<UISlider>();
        }
        if (!donateSelections[0])
        {
            donateSelections[0] = WndRootGameobject.transform.Find("Anchor-Center/DonateSelection/PrimaryDonate").GetComponent<GuildDonateSelection>();
        }
        if (!donateSelections[1])
        {
            donateSelections[1] = WndRootGameobject.transform.Find("Anchor-Center/DonateSelection/GeneralDonate").GetComponent<GuildDonateSelection>();
        }
        if (!donateSelections[2])
        {
            donateSelections[2] = WndRootGameobject.transform.Find("Anchor-Center/DonateSelection/UltimateDonate").GetComponent<GuildDonateSelection>();
        }
    }

    private void AddEventListener()
    {

    }

    private void AttachUICamera()
    {

    }

    private void LoadGuildInfo()
    {
        sprtGuildIcon.spriteName = DBManager.GetDBGuild().GetIconSprtNameById(GuildData.Instance().MyGuildInfo.m_pattern);
        sprtGuildBadge.spriteName = DBManager.GetDBGuild().GetBadgeSprtNameById(GuildData.Instance().MyGuildInfo.m_badge);
        lblGuildLevel.text = GuildData.Instance().MyGuildInfo.m_level.ToString();
        lblGuildExp.text = GuildData.Instance().MyGuildInfo.m_exp + "/" + GuildData.Instance().MyGuildInfo.m_upExp;
        sldGuildExp.sliderValue = (float)GuildData.Instance().MyGuildInfo.m_exp / (float)GuildData.Instance().MyGuildInfo.m_upExp;
    }

    /// <summary>
    /// Re-reads the donated flag for every tier so each button shows the matching sprite.
    /// </summary>
    public void UpdateDonateState()
    {
        for (int i = 0; i < donateSelections.Length; i++)
        {
            donateSelections[i].UpdateDonateState();
        }
    }

    private void OnExitButtonClicked(GameObject go)
    {
        // Refreshes the guild window before closing, so donations made here show up there.
        if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen())
        {
            MyGuildWnd.Instance.RefreshMyGuildInfo();
        }
        CloseWndOnlyForDelay();        
    }


}
