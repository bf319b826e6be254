/*
 * A Unity window for managing one card at a time, built on BaseWnd. The player picks a card from a
 * chooser list and then works with it in the main state or in one of four sub-states (QiangHua,
 * TuPo, ZhuanJing, ShenQi), each opened from the right-side buttons. m_CurWndStatus decides what
 * OnSelectCard, ReMoveAll and OnReturnBack do. Per-card degree, suit and ornament data come from
 * CardDegreeData, keyed by the card's DB ID in m_CurrentCardID; each of the six slots resolves to
 * a fitting through the current degree's suit. Degree and equip actions send a server request and
 * wait: UpdateSuccessDegree and UpdateSuccessEquip apply the result later, using the m_OldLevel
 * snapshot and the m_AddList pending entries stored before the request. OnOpen calls InitView
 * first, because InitView looks up every component the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The overrides OnOpen, OnEnable, CloseWnd and UpdateOnce are the UI manager's entry points. The
/// other handlers are wired in InitView to buttons and component callbacks, or are called by the
/// server update path.
/// </summary>
public class CardZhuanJingWnd : BaseWnd
{    
    #region 枚举
    /// <summary>
    /// WS_Main is 0 and the other states follow as 1 to 4. Only WS_Main lets OnSelectCard accept a
    /// card the player does not own, and only WS_Main makes OnReturnBack close the window.
    /// </summary>
    public enum eCurWndStatus
    {
        WS_Main     = 0,//主界面
        WS_QiangHua,    //强化
        WS_TuPo,        //突破
        WS_ZhuanJing,   //专精
        WS_ShenQi,      //神器
    }   
    #endregion

    #region 成员变量

    /// <summary>
    /// InitView and ReMoveAll reset this to WS_Main. The Go and Open handlers set the other values
    /// only after their notice checks pass, so a rejected click leaves the state unchanged.
    /// </summary>
    private eCurWndStatus m_CurWndStatus = eCurWndStatus.WS_Main;   //当前窗口

    private ButtonGroup m_BtnGroup;//左下角按钮

    private TopPlayerInfo m_TopPlayerInfo;//顶部玩家信息

    private CardViewComponent m_CardViewComponent;//角色框组件

    private CardChooseComponent m_CardChooseComponent;//卡片框组件

    private CardEquipPopComponent m_CardEquipPopComponent;//更换装备弹出框组件

    private CardShengJiPopComponent m_CardShengJiPopComponent;//升级弹出框组件

    private CardAllEquipPopComponent m_CardAllEquipComponent;//全体装备弹出框组件

    private ShenQiComponent m_ShenQiComponent;//神器Component

    private ShenQiTuPoComponent m_ShenQiTuPoComponent;//神器突破Component

    /// <summary>
    /// This is the card's DB (template) ID, not its server object ID, and OnSelectCard sets it from
    /// pet.DBData.ID. While it is 0 no card is selected: OnQuickZhuanJing, IsCanZhuanJing and
    /// UpDateViewData check for a value above 0 before doing anything.
    /// </summary>
    private int m_CurrentCardID;   //当前卡片ID

    /// <summary>
    /// OnItemClick sets this together with m_SelectedEquipItemPos when the clicked slot's fitting
    /// is in stock. DoEquipItem consumes the pair and then clears both.
    /// </summary>
    private OrnamentProperty m_SelectedEquipItem;//当前装备

    /// <summary>
    /// UpDateViewData snapshots this with m_OldLevel, before any degree request.
    /// UpdateSuccessDegree then reads the snapshot to show the before and after values in the
    /// ShengJi popup.
    /// </summary>
    private CardDegreeLevelData m_OldDegreeLevelData;//当前等级属性

    /// <summary>
    /// This is the card's degree as of the last UpDateViewData, or 0 when the card has no ornament
    /// property. UpdateSuccessDegree shows it as the "from" value and this value plus one as the
    /// "to" value.
    /// </summary>
    private int m_OldLevel;//老等级属性

    /// <summary>
    /// This is the one-based slot parsed from the clicked slot's name. Each click handler first
    /// resets it to -1; a name whose suffix cannot be parsed leaves it at 0, which DoEquipItem
    /// rejects.
    /// </summary>
    private int m_ClickBoxIndex = -1;//当前点击装备的位置

    /// <summary>
    /// This is zero-based (the clicked slot minus one, so 0 to 5). -1 means no pending choice, and
    /// DoEquipItem accepts only 0 to 5.
    /// </summary>
    private int m_SelectedEquipItemPos = -1;//选择装备的位置

    /// <summary>
    /// Pending slot changes keyed by zero-based slot, filled by OnQuickEquip or DoEquipItem just
    /// before a request. UpdateSuccessEquip writes each entry into the card's data and then empties
    /// the dictionary, so the dictionary must hold only the changes of the request that is in
    /// flight.
    /// </summary>
    private Dictionary<int, OrnamentProperty> m_AddList = new Dictionary<int, OrnamentProperty>();//装备列表

    private GameObject goZhuanJingOutGlow;//专精灼烤

    private GameObject GoRightBtnListRoot;//右侧按钮

    private GameObject QieHuanQiangHua;//切换强化

    private GameObject QieHuanTuPo;//切换突破

    private GameObject ShowZhuanJing;//切换专精

    private GameObject QieHuanShenQi;//神器切换

    /// <summary>
    /// OnOpen fills this after InitView. ShowAllHongDian hides every entry and then sets indexes 1,
    /// 2 and 3, so it needs at least four sprites and must not run before OnOpen finishes.
    /// </summary>
    private UISprite[] HongDianspr;//红点资源

    /// <summary>
    /// This is the Pet object last accepted by OnSelectCard. An m_NetObjectID of 0 means the pet
    /// has no server instance, and most handlers stop on that with a notice.
    /// </summary>
    private Pet m_CurPet = null;    //当前Pet
    #endregion

    #region 系统function
    /// <summary>
    /// InitView must run before the lines after it, because they dereference m_TopPlayerInfo and
    /// m_CardChooseComponent, which InitView looks up.
    /// </summary>
    protected override void OnOpen()
    {
        // The request is only sent here; its response is handled outside this class.
        GameApp.GetNetManager().SendReqAllIllustrations();//向服务器请求所有图鉴（特殊排序）
        InitView();
        m_TopPlayerInfo.SetPlayerDiamond(GameApp.GetMainRole().DiamondNum);
        m_TopPlayerInfo.SetPlayerCoin(GameApp.GetMainRole().Gold);

        //指引状态
        GuideWnd tmpwnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        // While a guide window is open and active, dragging is turned off on the UIDraggablePanel
        // that holds the card list, so the list cannot scroll away from the guided item.
        if (tmpwnd.IsOpen() && tmpwnd.IsActive())
        {
            //新的指引，限制滑动
            m_CardChooseComponent.CardListParent.transform.parent.GetComponent<UIDraggablePanel>().enabled = false;
        }

        //红点
        HongDianspr = WndRootGameobject.transform.Find("RightButtonList/HongDianParent").GetComponentsInChildren<UISprite>();

    }

    /// <summary>
    /// ZhuanJingRenWuWnd is opened from OnSelectCard in the main state. This re-activates it when
    /// this window comes back, if it is still open.
    /// </summary>
    public override void OnEnable()
    {
        if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").SetActive(true);
        }
    }

    /// <summary>
    /// The gold handler added in InitView is removed here, so the main role's OnGoldChanged event
    /// stops calling into a closed window. The companion ZhuanJingRenWuWnd is closed with it.
    /// </summary>
    public override void CloseWnd()
    {
        base.CloseWnd();
        GameApp.GetMainRole().OnGoldChanged -= UpdateGoldChange;
        if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("ZhuanJingRenWuWnd");
        }
    }

    /// <summary>
    ///  初始化界面
    /// </summary>
    public void InitView()
    {
        // Each call starts again from the main state. The later steps park the panels off screen
        // and close the popups to match that state.
        m_CurWndStatus = eCurWndStatus.WS_Main;

        //返回按钮
        m_BtnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        // A fresh ButtonGroup child is instantiated on every call. Only position 4 is configured:
        // a gray return button whose click goes to OnReturnBack.
        m_BtnGroup.SetDraggable(false);
        m_BtnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui");
        m_BtnGroup.GetButtonByPos(4).SetClickedEventListener(new UIEventListener.VoidDelegate(OnReturnBack));

        //卡片展示框
        m_CardViewComponent = WndRootGameobject.GetComponentInChildren<CardViewComponent>();
        // A slot click goes to OnItemClick (the select-and-equip flow); an equip click goes to
        // OnEquipClick (a preview popup only). The back-reference lets the view call into this
        // window.
        m_CardViewComponent.Initialize();
        m_CardViewComponent.ClickItemCallBack = new CardViewComponent.OnClickItemCallBack(OnItemClick);
        m_CardViewComponent.ClickEquipCallBack = new CardViewComponent.OnClickItemCallBack(OnEquipClick);
        m_CardViewComponent.ZhuanJingWnd = this;

        m_TopPlayerInfo = WndRootGameobject.GetComponentInChildren<TopPlayerInfo>();

        //所有卡片列表
        m_CardChooseComponent = WndRootGameobject.GetComponentInChildren<CardChooseComponent>();
        m_CardChooseComponent.Initialize();
        // Each selection in the chooser list enters OnSelectCard, which then branches on
        // m_CurWndStatus.
        m_CardChooseComponent.OnSelectCallBack = new CardChooseComponent.SelectCallBack(OnSelectCard);

        //装备预览弹出框
        m_CardEquipPopComponent = WndRootGameobject.GetComponentInChildren<CardEquipPopComponent>();
        // The popup starts in mode 0 and closed. OnItemClick later re-initialises it with mode 0
        // or 2, and OnEquipClick with mode 1. Its equip listener leads through OnPopEquipBack to
        // DoEquipItem.
        m_CardEquipPopComponent.Intialize(0);
        m_CardEquipPopComponent.OnEquipListener = new CardEquipPopComponent.CallBackListener(OnPopEquipBack);
        m_CardEquipPopComponent.ClosePop();


        //升级弹出框
        m_CardShengJiPopComponent = WndRootGameobject.GetComponentInChildren<CardShengJiPopComponent>();
        m_CardShengJiPopComponent.ClosePop();

        //全体装备弹出框
        m_CardAllEquipComponent = WndRootGameobject.GetComponentInChildren<CardAllEquipPopComponent>();
        m_CardAllEquipComponent.ClosePop();

        //神器panel
        m_ShenQiComponent = WndRootGameobject.GetComponentInChildren<ShenQiComponent>();
        // The panel is parked at x = 900, the same off-screen point ReMoveAll tweens it back to.
        // OpenShenQi activates it and slides it to x = 0.
        m_ShenQiComponent.gameObject.transform.localPosition = new Vector3(900, 260, 0);
        m_ShenQiComponent.Init();
        m_ShenQiComponent.gameObject.SetActive(false);

        //神器突破panel
        m_ShenQiTuPoComponent = WndRootGameobject.GetComponentInChildren<ShenQiTuPoComponent>();
        m_ShenQiTuPoComponent.ClosePop();

        //控制专精灼烤
        goZhuanJingOutGlow = WndRootGameobject.transform.Find("CardView/OutGlow").gameObject;
        goZhuanJingOutGlow.SetActive(false);

        // This subscription is paired with the removal in CloseWnd, and each InitView call adds
        // one more.
        GameApp.GetMainRole().OnGoldChanged += UpdateGoldChange;
        // SendEqiupButton starts the degree flow (OnQuickZhuanJing). QuickEquipButton fills every
        // empty slot (OnQuickEquip).
        UIEventListener.Get(m_CardViewComponent.SendEqiupButton).onClick = OnQuickZhuanJing;
        UIEventListener.Get(m_CardViewComponent.QuickEquipButton).onClick = OnQuickEquip;

        //右侧按钮相关
        GoRightBtnListRoot =   WndRootGameobject.transform.Find("RightButtonList").gameObject;
        QieHuanQiangHua = WndRootGameobject.transform.Find("RightButtonList/QiangHua").gameObject;
        QieHuanTuPo = WndRootGameobject.transform.Find("RightButtonList/TuPo").gameObject;
        ShowZhuanJing = WndRootGameobject.transform.Find("RightButtonList/ZhuanJing").gameObject;
        QieHuanShenQi = WndRootGameobject.transform.Find("RightButtonList/ShenQi").gameObject;

        UIEventListener.Get(QieHuanQiangHua).onClick = GoQiangHua;
        UIEventListener.Get(QieHuanTuPo).onClick = GoTuPo;
        UIEventListener.Get(ShowZhuanJing).onClick = OpenZhuanJing;
        UIEventListener.Get(QieHuanShenQi).onClick = OpenShenQi;
        // The card view also starts off screen at (900, 260). OpenZhuanJing slides it in, and
        // ReMoveAll slides it back out.
        m_CardViewComponent.gameObject.transform.localPosition = new Vector3(900, 260, 0);
        // The MengBan collider starts disabled; UpdateSuccessDegree enables it when a degree
        // increase succeeds.
        SetMengBanBox(false);
    }
    #endregion

    #region 切换界面事件

    //切换强化
    public void GoQiangHua(GameObject go)
    {
        // Nothing happens without a selected pet. A pet with no server object ID gets a notice and
        // the window stays in its current state.
        if (m_CurPet != null)
        {
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("88", true);
                return;
            }
            // The static selection is set before QiangHuaWnd opens, so that window can read which
            // pet to show.
            QiangHuaTemplate.SelectedRoleID = m_CurPet.m_NetObjectID;
            m_CurWndStatus = eCurWndStatus.WS_QiangHua;
            // This hides the list and slides the right buttons away. The next line shows the list
            // again, so the net effect is that only the buttons leave.
            DisableZhuanJingInterface(false);
            m_CardChooseComponent.gameObject.SetActive(true);
            GameApp.GetUIManager().OpenWnd("QiangHuaWnd", false, true, eUILayer.MaxLayer);
            QiangHuaTemplate.Instance.ShowQiangHuaBox(true);
        }
    }

    //切换突破
    public void GoTuPo(GameObject go)
    {
        // For new players, system-open entry 3 sets a minimum main-role level. Below that level
        // the entry's LocalID, turned into a string, is shown as the notice and nothing else
        // happens.
        if (GameApp.Instance().NewBie)
        {
            if(GameApp.GetMainRole().Level<DBManager.GetDBFileMerge().GetSystemOpen(3).PlayerLevel)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(3).LocalID+"", true);
                return;
            }
        }
        if (m_CurPet != null)
        {
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("88", true);
                return;
            }
            // The static pet ID is set before TuPoWnd opens, so that window can read it.
            TuPoPanel.ToPoRoleID = m_CurPet.m_NetObjectID;
            m_CurWndStatus = eCurWndStatus.WS_TuPo;
            DisableZhuanJingInterface(false);
            m_CardChooseComponent.gameObject.SetActive(true);
            GameApp.GetUIManager().OpenWnd("TuPoWnd", false, true, eUILayer.MaxLayer);
        }
    }

    //切换专精
    public void OpenZhuanJing(GameObject go)
    {
        // The state is set to WS_ZhuanJing before OnSelectCard(m_CurPet) runs, so the ZhuanJing
        // branch fills the cost label and calls UpDateViewData. The card view slides from x = 900
        // to x = 0 over 0.2 s, after a 0.2 s delay.
        if (m_CurPet != null)
        {
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "60523"), true);
                return;
            }
            m_CurWndStatus = eCurWndStatus.WS_ZhuanJing;
            ShowMainButton(false);
            m_CardChooseComponent.gameObject.SetActive(true);
            iTween.MoveTo(m_CardViewComponent.gameObject, iTween.Hash("position", new Vector3(0f, 260f, 0), "time", 0.2f, "isLocal", true, "delay", 0.2f));
            OnSelectCard(m_CurPet);
        }

    }

    //切换神器
    public void OpenShenQi(GameObject go)
    {
        if (GameApp.Instance().NewBie)
        {
            // This is the same newbie gate as GoTuPo, but using system-open entry 21.
            DBSystemOpenData tmpsysData = DBManager.GetDBFileMerge().GetSystemOpen(21);
            if (GameApp.GetMainRole().Level < tmpsysData.PlayerLevel)
            {

                GameApp.GetUIManager().PopNotifyMessageWnd(tmpsysData.LocalID + "", true);
                return;
            }
        }
        if (m_CurPet != null)
        {
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "10382"), true);
                return;
            }
            // The panel is activated before OnSelectCard, because UpDateShenQiData pushes data
            // only when the panel's GameObject is activeSelf.
            m_CurWndStatus = eCurWndStatus.WS_ShenQi;
            ShowMainButton(false);
            m_ShenQiComponent.gameObject.SetActive(true);
            iTween.MoveTo(m_ShenQiComponent.gameObject, iTween.Hash("position", new Vector3(0f, 260f, 0), "time", 0.2f, "isLocal", true, "delay", 0.2f));
            OnSelectCard(m_CurPet);
        }

    }

    //禁用专精界面
    public void DisableZhuanJingInterface(bool isShow)
    {
        m_CardChooseComponent.gameObject.SetActive(isShow);
        ShowMainButton(false);
    }
    //显示主界面按钮
    public void ShowMainButton(bool isShow)
    {
        // Showing uses iTween with a 0.2 s delay. Hiding uses TweenPosition with no delay, so the
        // buttons leave before an incoming panel arrives.
        if (isShow)
        {
            iTween.MoveTo(GoRightBtnListRoot, iTween.Hash("position", new Vector3(0f, 0f, 0), "time", 0.2f, "isLocal", true, "delay", 0.2f));
        }
        else
        {
            TweenPosition.Begin(GoRightBtnListRoot, 0.2f, new Vector3(900, 0, 0));
        }
    }
    /// <summary>
    /// 全部隐藏
    /// </summary>
    public void ReMoveAll()
    {
        // The HongDian sprites are refreshed for the pet held in ZhuanJingGetPet.IndexPet, but
        // only when that instance exists.
        if (ZhuanJingGetPet.Instance)
        {
            //此方法只有在相应界面进行单体操作时才会回调
            //回调之前，调用此方法（其余界面调用在ReleaseData内）
            ShowAllHongDian(ZhuanJingGetPet.Instance.IndexPet);
        }
        if (m_CurWndStatus == eCurWndStatus.WS_QiangHua)
        {
            QiangHuaTemplate.Instance.ShowQiangHuaBox(false);
        }
        if (m_CurWndStatus == eCurWndStatus.WS_TuPo)
        {
            TuPoPanel.Instance.ShowQiangHuaBox(false);
        }
        if (m_CurWndStatus == eCurWndStatus.WS_ZhuanJing)
        {
            // The ZhuanJing card view and the ShenQi panel slide back to (900, 260) over 0.3 s,
            // the parking spot InitView set.
            TweenPosition.Begin(m_CardViewComponent.gameObject, 0.3f, new Vector3(900, 260, 0));
        }
        if (m_CurWndStatus == eCurWndStatus.WS_ShenQi)
        {
            TweenPosition.Begin(m_ShenQiComponent.gameObject, 0.3f, new Vector3(900, 260, 0));
        }
        ShowMainButton(true);
        m_CurWndStatus = eCurWndStatus.WS_Main;
    }
    #endregion

    #region 加钱
    /// <summary>
    /// 主角的钱
    /// </summary>
    /// <param name="value"></param>
    public void UpdateGoldChange(int value)
    {
        // The event can fire before InitView has looked up the top bar, hence the null check; the
        // new gold value is shown as given.
        if (m_TopPlayerInfo != null)
        {
            m_TopPlayerInfo.SetPlayerCoin(value);
        }
    }
    #endregion
    
    #region 打开界面事件
    /// <summary>
    /// 打开升级界面
    /// </summary>
    public void OpenShengJiWnd()
    {
        if (m_CardShengJiPopComponent != null)
        {
            m_CardShengJiPopComponent.OpenPop();
            m_CardShengJiPopComponent.StartEnterEffect(0f);
        }
        UpDateViewData();
    }
    /// <summary>
    /// 设置蒙版框碰撞event
    /// </summary>
    /// <param name="isShow"></param>
    public void SetMengBanBox(bool isShow)
    {
        if (m_CardViewComponent != null)
        {
            m_CardViewComponent.MengBan.enabled = isShow;
        }
    }
    #endregion

    #region 属性处理
    /// <summary>
    /// 格式化online.db config的字符串信息
    /// </summary>
    /// <param name="degree"></param>
    /// <returns></returns>
    public string GetExtraAdd(int degree)
    {
        CardDegreeLevelData data = CardDegreeData.Instance().GetCardDegreeLevelData((uint)m_CurrentCardID);
        CardOrnamentProperty cardOrnamentPorperty = CardDegreeData.Instance().GetCardOrnamentProperty((uint)m_CurrentCardID);
        int cardLevel = 0;
        if (cardOrnamentPorperty != null)
        {
            cardLevel = (int)cardOrnamentPorperty.CardDegree;
        }
        string text = string.Empty;
        for (int i = 1; i < 11; i++)
        {
            uint[] entry = data.GetDeg(i);
            if (entry[0] == degree)
            {
                int targetType = (int)entry[1];	//1,bufftype 2,element 3, skill
                int bonusValue = (int)entry[2];   //1, 第一技能附带的buff id

                // Type 1 and type 2 each pair a fixed UILocal label with the row's value. Type 3
                // names a skill instead.
                if (targetType == 1)
                {
                    text = GameApp.GetLocalization().GetText("UILocal", "60510") + "+" + bonusValue;
                }
                else if (targetType == 2)
                {
                    text = GameApp.GetLocalization().GetText("UILocal", "60511") + "+" + bonusValue;
                }
                else if (targetType == 3)
                {
                    string skillText = string.Empty;
                    // This local Pet, built from the card ID with 0, shadows the field. Only its
                    // DBData skill IDs are read, and the m_CurPet field is left unchanged.
                    Pet m_CurPet = new Pet(m_CurrentCardID, 0);
                    if (m_CurPet != null)
                    {
                        string Skill = m_CurPet.DBData.Skill1ID;
                        // The row value picks the skill slot: 2 gives Skill2ID, 3 gives Skill3ID,
                        // and any other value keeps Skill1ID. The value shown afterwards is then
                        // forced to 1.
                        switch (bonusValue)
                        {
                            case 2: Skill = m_CurPet.DBData.Skill2ID; break;
                            case 3: Skill = m_CurPet.DBData.Skill3ID; break;
                        }
                        skillText = GameApp.GetLocalization().GetText("SkillNameLocal", Skill) + GameApp.GetLocalization().GetText("UILocal", "60528");
                    }
                    bonusValue = 1;
                    text = skillText + "+" + bonusValue;
                }
            }
        }

        return text;
    }

    /// <summary>
    /// 获取技能开放度
    /// </summary>
    /// <returns></returns>
    public int GetOpenSkill(int degreeLevel)
    {
        CardDegreeLevelData data = CardDegreeData.Instance().GetCardDegreeLevelData((uint)m_CurrentCardID);
        CardOrnamentProperty cardOrnamentPorperty = CardDegreeData.Instance().GetCardOrnamentProperty((uint)m_CurrentCardID);

        for (int i = 1; i < 11; i++)
        {
            uint[] addarr = data.GetDeg(i);
            if (addarr[0] == degreeLevel && addarr[1] == 4)
            {
                return (int)addarr[2];
            }
        }

        return 0;
    }
   #endregion

    #region 更新相关
    /// <summary>
    /// 处理当前界面的一些逻辑
    /// </summary>
    public override void UpdateOnce()
    {
        if (m_CardChooseComponent != null)
        {
            m_CardChooseComponent.MakeSortByType(false);
        }
    }
    #endregion

    #region 专精相关逻辑
    /// <summary>
    /// 是否可专精
    /// </summary>
    /// <returns></returns>
    private bool IsCanZhuanJing()
    {
        bool result = false;

        if (m_CurrentCardID > 0)
        {
            if (IsLevelTop((uint)m_CurrentCardID))
            {
                return false;
            }
            if (IsMainPet(m_CurrentCardID))
            {
                result = false;
            }
            if (IsEquipAll())
            {
                // Rank falls back to 1 when no collection or pet data is found. Level is the
                // degree being bought: for example, current degree 2 gives level 3 for both the
                // cost and the need-level lookups.
                int rank = 1;
                int level = 1;
                DBPetData _dbPetData = null;
                CardCollectionData ccd = DBManager.GetDBCardCollection().GetCardCollectionDataByCardId(m_CurrentCardID);
                if (ccd != null)
                {
                    _dbPetData = DBManager.GetDBPet().GetPetData(ccd.CardId);
                }
                if (_dbPetData != null)
                {
                    rank = _dbPetData.Rank;
                }
                CardOrnamentProperty _cardProperty = CardDegreeData.Instance().GetCardOrnamentProperty((uint)m_CurrentCardID);
                if (_cardProperty != null)
                {
                    level = (int)_cardProperty.CardDegree + 1;
                }

                int cost = CardDegreeData.Instance().GetDegreeCost(rank, level);
                int needLevel = CardDegreeData.Instance().GetDegreeNeedLevel(rank, level);
                // The need-level check comes before the gold check, so a card that fails both is
                // refused on level alone.
                if (m_CardChooseComponent.GetCardHighLevelByDBID(m_CurrentCardID) < needLevel)
                {
                    result = false;
                }
                else if (GameApp.GetMainRole().Gold < cost)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// 快速专精
    /// </summary>
    /// <param name="go"></param>
    public void OnQuickZhuanJing(GameObject go)
    {
        if (m_CurrentCardID > 0)
        {
            if (IsLevelTop((uint)m_CurrentCardID))
            {
                string text = GameApp.GetLocalization().GetText("UILocal", "60529");
                GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
                return;
            }
            if (IsMainPet(m_CurrentCardID))
            {
                string text = GameApp.GetLocalization().GetText("UILocal", "60533");
                GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
                return;
            }
            // IsEquipAll must pass before any cost is computed; otherwise the 60513 notice is
            // shown.
            if (IsEquipAll())//已穿全部装备
            {
                int rank = 1;
                int level = 1;
                DBPetData _dbPetData = null;
                CardCollectionData ccd = DBManager.GetDBCardCollection().GetCardCollectionDataByCardId(m_CurrentCardID);
                if (ccd != null)
                {
                    _dbPetData = DBManager.GetDBPet().GetPetData(ccd.CardId);
                }
                if (_dbPetData != null)
                {
                    rank = _dbPetData.Rank;
                }
                CardOrnamentProperty _cardProperty = CardDegreeData.Instance().GetCardOrnamentProperty((uint)m_CurrentCardID);
                if (_cardProperty != null)
                {
                    level = (int)_cardProperty.CardDegree + 1;
                }

                int cost = CardDegreeData.Instance().GetDegreeCost(rank, level);//下一次 的
                int needLevel = CardDegreeData.Instance().GetDegreeNeedLevel(rank, level);
                //需要角色等级
                if (m_CardChooseComponent.GetCardHighLevelByDBID(m_CurrentCardID) < needLevel)
                {
                    string text = GameApp.GetLocalization().GetText("UILocal", "60543");
                    // The notice is formatted with the degree being bought and the level it needs.
                    // For example, degree 3 needing level 40 fills the text's placeholders with 3
                    // and 40.
                    text = string.Format(text, level, needLevel);
                    GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
                }
                else if (GameApp.GetMainRole().Gold < cost)
                {
                    string text = GameApp.GetLocalization().GetText("UILocal", "60542");
                    text = string.Format(text, cost);
                    GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
                }
                else
                {
                    string text = GameApp.GetLocalization().GetText("UILocal", "60518");
                    text = string.Format(text, cost);
                    GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnOkDegree, null, text, string.Empty, "1", "2");
                }
            }
            else
            {
                string text = GameApp.GetLocalization().GetText("UILocal", "60513");
                GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
            }
        }
    }

    /// <summary>
    /// 当前卡牌是否拥有
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public bool ThisCardIsOwned(int cardId)
    {
        return (-1 != m_CardChooseComponent.GetCardHighLevelByDBID(cardId));
    }
    /// <summary>
    /// 确定专精
    /// </summary>
    public void OnOkDegree()
    {
        GameApp.GetNetManager().SendReqIncreaseCardDegree((uint)m_CurrentCardID);

        //显示等待窗口
        WaitingWnd tmpwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (tmpwnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// 是否为主角ID
    /// </summary>
    /// <param name="cardID"></param>
    /// <returns></returns>
    public bool IsMainPet(int cardID)
    {
        return false;
    }

    /// <summary>
    /// 快速装备
    /// </summary>
    /// <param name="go"></param>
    public void OnQuickEquip(GameObject go)
    {
        if (IsMainPet(m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60533");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
            return;
        }

        if (!ThisCardIsOwned(m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60523");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
            return;
        }

        if (IsLevelTop((uint)m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60529");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
            return;
        }

        //装备缺失，列出没,已有列出已有
        m_AddList.Clear();
        ulong[] put = GetExistUUID((uint)m_CurrentCardID);
        List<ulong> dbcarditem = new List<ulong>(put);
        List<uint> noList = new List<uint>();
        List<string> haveListIconState = new List<string>();
        List<string> haveListFrameState = new List<string>();
        List<int> haveListProperty = new List<int>();

        //Start from 1
        for (int i = 0; i < 6; i++)
        {
            int _pos = i + 1;
            //not opened
            if (IsEquipInPos((uint)m_CurrentCardID, i + 1) == 0)// Not open
            {
                //装备缺失
                uint _fitingID = GetEquipByPos((uint)m_CurrentCardID, (uint)_pos);
                string icon = string.Empty;
                string frame = string.Empty;
                OrnamentData od = CardDegreeData.Instance().GetOrnamentData(_fitingID);
                if(od != null)
                {
                    icon = od.IconName;
                    frame = od.RimName;
                }                
                List<OrnamentProperty> propertys = CardDegreeData.Instance().GetExistOrnamentByID(_fitingID);
                // A slot with stock adds its icon, frame and stock count to the popup lists. A
                // slot with no stock records its fitting ID as missing.
                if (propertys.Count > 0)
                {
                    haveListIconState.Add(icon);
                    haveListFrameState.Add(frame);
                    haveListProperty.Add(propertys.Count);
                }
                else
                {
                    noList.Add(_fitingID);//装备缺失
                }

                //满足条件的可穿戴装备
                foreach (OrnamentProperty property in propertys)
                {
                    // The Contains check stops one UUID from filling two slots in a single pass,
                    // and break limits each slot to one pick. Example: empty slot index 2 with
                    // stock {A, B} where A is unused sets dbcarditem[2] = A and m_AddList[2] = A.
                    if (!dbcarditem.Contains(property.UUID))
                    {
                        dbcarditem[i] = property.UUID;//美观
                        m_AddList.Add(i, property);
                        break;
                    }
                }
            }
        }

        //装备缺失列表
        if (m_AddList.Count > 0)//快速装备
        {
            if (m_CardAllEquipComponent != null)
            {
                m_CardAllEquipComponent.SetItems(m_CurrentCardID, haveListIconState, haveListFrameState, haveListProperty, dbcarditem);
                m_CardAllEquipComponent.OpenPop();
            }
        }
        else if (noList.Count > 0)//装备缺失
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60525");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
        }
        else
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60524");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
        }
    }

    /// <summary>
    /// 当前预览弹出框的事件
    /// </summary>
    public void OnPopEquipBack()
    {
        DoEquipItem();
    }

    /// <summary>
    /// 判断是否全装备
    /// </summary>
    /// <returns></returns>
    private bool IsEquipAll()
    {
        CardOrnamentItem cardOrnamentItem = CardDegreeData.Instance().GetCardOrnametItem((uint)m_CurrentCardID);
        if (cardOrnamentItem == null)
        {
            return false;
        }

        for (int i = 0; i < 6; i++)
        {
            int openLevel = IsEquipInPos((uint)m_CurrentCardID, i + 1);
            if (openLevel == 0 || openLevel > 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns 1 when at least one ornament in stock matches this slot's fitting, and -1 otherwise.
    /// The view uses the result to mark which empty slots could be filled.
    /// </summary>
    private int HasEquipItem(int pos)
    {
        uint fitingID = GetEquipByPos((uint)m_CurrentCardID, (uint)pos);
        List<OrnamentProperty> propertys = CardDegreeData.Instance().GetExistOrnamentByID(fitingID);
        if (propertys.Count > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// 检查此槽位是否开放
    /// </summary>
    /// <param name="dbid"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int IsEquipInPos(uint dbid, int pos)//1,2,3,4,5,6
    {
        uint fitingID = GetEquipByPos(dbid, (uint)pos);
        if (fitingID == 0)
        {
            return -1;//装备配置表中的null
        }

        // The level check comes before the equipment check, so a locked slot reports its level ID
        // even if data for the card exists.
        uint levelID = GetOpenLevelByPos(dbid, (uint)pos);
        PerLevelData data = LevelData.Instance().GetDataByID((int)levelID);
        //--关卡检查
        if (data == null || data.bEasyConditionFinished == false)
        {//return object open board id
            return (int)levelID;
        }//章节id

        CardOrnamentItem cardOrnamentItem = CardDegreeData.Instance().GetCardOrnametItem(dbid);
        if (cardOrnamentItem == null)
        {
            return 0;//not open
        }

        // The card's item lookup is zero-based, hence pos - 1: slot 1 is checked at index 0.
        if (cardOrnamentItem.GetOrnamentProperty(fitingID, pos - 1) == null)//back 0,1,2,3,4,5
        {
            return 0;//not open
        }
        else
        {
            return 1;// all open
        }
    }
    /// <summary>
    /// 得到此槽位装备ID
    /// </summary>
    /// <param name="dbid"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public uint GetEquipByPos(uint dbid, uint pos)
    {
        uint fitingID = 0;

        int degree = 0;
        CardOrnamentProperty cardProperty = CardDegreeData.Instance().GetCardOrnamentProperty(dbid);
        if (cardProperty != null)
        {
            degree = (int)cardProperty.CardDegree;
        }

        CardDegreeLevelData cardDegreeLevelProperty = CardDegreeData.Instance().GetCardDegreeLevelData(dbid);
        if (cardDegreeLevelProperty != null)
        {
            uint suitID = cardDegreeLevelProperty.GetSuit(degree);
            OrnamentSuitData suit = CardDegreeData.Instance().GetOrnamentSuitData(suitID);
            if (suit != null)
            {
                fitingID = suit.GetOrnamentID(pos);
            }
        }

        return fitingID;
    }
    /// <summary>
    /// 获取此槽位开启等级
    /// </summary>
    /// <param name="dbid"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public uint GetOpenLevelByPos(uint dbid, uint pos)
    {
        uint fitingID = 0;

        int degree = 0;
        CardOrnamentProperty cardProperty = CardDegreeData.Instance().GetCardOrnamentProperty(dbid);
        if (cardProperty != null)
        {
            degree = (int)cardProperty.CardDegree;
        }

        CardDegreeLevelData cardDegreeLevelProperty = CardDegreeData.Instance().GetCardDegreeLevelData(dbid);
        if (cardDegreeLevelProperty != null)
        {
            uint suitID = cardDegreeLevelProperty.GetSuit(degree);
            OrnamentSuitData suit = CardDegreeData.Instance().GetOrnamentSuitData(suitID);
            if (suit != null)
            {
                fitingID = suit.GetOpenLevel(pos);
            }
        }

        return fitingID;
    }

    /// <summary>
    /// 等级是否为满
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public bool IsLevelTop(uint cardId)
    {
        int degree = 0;
        CardOrnamentProperty cardProperty = CardDegreeData.Instance().GetCardOrnamentProperty(cardId);
        if (cardProperty != null)
        {
            degree = (int)cardProperty.CardDegree;
        }

        return degree >= 10;
    }

    #endregion

    #region 装备相关

    /// <summary>
    /// 点击返回回调
    /// </summary>
    public void OnReturnBack(GameObject go)
    {
        if (m_CurWndStatus != eCurWndStatus.WS_Main)
        {
            ReMoveAll();
            return;
        }
        m_CardChooseComponent.ReleaseData();
        if (GameApp.GetUIManager().GetWnd("QiangHuaWnd").IsOpen())
        {
            QiangHuaTemplate.Instance.CloseThis(QiangHuaTemplate.Instance.gameObject);
        }
        if (GameApp.GetUIManager().GetWnd("TuPoWnd").IsOpen())
        {
            TuPoPanel.Instance.goBack(TuPoPanel.Instance.gameObject);
        }
        CloseWnd();
        if (GameApp.GetUIManager().GetWnd("AthleticsWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("AthleticsWnd").SetActive(true);
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {

            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        else if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(true);
        }
    }

    /// <summary>
    /// 点击装备回调
    /// </summary>
    /// <param name="slotName"></param>
    public void OnEquipClick(string slotName)
    {
        m_ClickBoxIndex = -1;

        //点击的是第几个
        int index = 0;
        // The text after the first '_' is parsed as the slot: "Item_4" gives 4. With no '_',
        // IndexOf returns -1 and the whole name is parsed. A parse failure is swallowed, leaving
        // index 0, which maps to no fitting.
        string subIndex = slotName.Substring(slotName.IndexOf('_') + 1);
        try
        {
            index = int.Parse(subIndex);
        }
        catch (Exception)
        {
        }
        m_ClickBoxIndex = index;

        //获取fittingid
        uint fitingID = GetEquipByPos((uint)m_CurrentCardID, (uint)m_ClickBoxIndex);
        List<OrnamentProperty> propertys = CardDegreeData.Instance().GetExistOrnamentByID(fitingID);
        OrnamentData ornamentData = CardDegreeData.Instance().GetOrnamentData(fitingID);
        if (ornamentData == null)
        {
            return;
        }

        if (m_CardEquipPopComponent != null)
        {
            // The ornament's numeric ID is used directly as the UILocal key for its name.
            string ornamentName = GameApp.GetLocalization().GetText("UILocal", (int)ornamentData.ID);

            m_CardEquipPopComponent.SetData(ornamentName, propertys.Count.ToString(), ornamentData.HPAdd.ToString(), ornamentData.ATKAdd.ToString(), ornamentData.IconName, ornamentData.RimName);
            m_CardEquipPopComponent.Intialize(1);
            m_CardEquipPopComponent.OpenPop();
        }
    }

    /// <summary>
    /// 点击装备栏的回调
    /// </summary>
    /// <param name="slotName"></param>
    public void OnItemClick(string slotName)
    {
        m_ClickBoxIndex = -1;
        if (IsMainPet(m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60533");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);

            return;
        }
        if (IsLevelTop((uint)m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60529");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);

            return;
        }

        //点击的是第几个
        int index = 0;
        string subIndex = slotName.Substring(slotName.IndexOf('_') + 1);
        try
        {
            index = int.Parse(subIndex);
        }
        catch (Exception)
        {
        }
        m_ClickBoxIndex = index;

        if (!ThisCardIsOwned(m_CurrentCardID))
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60523");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);

            return;
        }

        int openLevel = IsEquipInPos((uint)m_CurrentCardID, m_ClickBoxIndex);
        // A slot with no configured fitting gives notice 60521. A locked slot stores its level ID
        // in MiscData before the confirm box appears; the box's first button leads to
        // OnGoZhanDouWnd, and a level without DB data ends quietly.
        if (openLevel == -1)
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "60521");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);

            return;
        }
        else if (openLevel > 1)
        {
            MiscData.Instance().EquipOpenLevel = openLevel;
            LevelDBData FubenDesData = DBManager.GetDBLevel().GetLevelDBDataByID(openLevel);
            if (null == FubenDesData)
            {
                return;
            }
            string showBox = GameApp.GetLocalization().GetText("LevelNameLocal", FubenDesData.NameID);
            // The word "param" in the UILocal 60546 text is replaced with the localized name of
            // the unlock level.
            string text = GameApp.GetLocalization().GetText("UILocal", "60546").Replace("param", showBox);
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnGoZhanDouWnd, null, text, string.Empty, "89", "2");

            return;
        }


        //获取fittingid
        uint fitingID = GetEquipByPos((uint)m_CurrentCardID, (uint)m_ClickBoxIndex);
        OrnamentData ornamentData = CardDegreeData.Instance().GetOrnamentData(fitingID);
        if (ornamentData == null)
        {
            return;
        }

        int state = 0;//是否拥有装备
        List<OrnamentProperty> propertys = CardDegreeData.Instance().GetExistOrnamentByID(fitingID);
        // State 2 marks a slot with nothing in stock, and no selection is stored. Otherwise the
        // first ornament in stock is preselected, which also covers a filled slot being swapped.
        if (propertys.Count <= 0)
        {
            state = 2;
        }
        else
        {
            m_SelectedEquipItem = propertys[0];
            m_SelectedEquipItemPos = m_ClickBoxIndex - 1;//0~5
        }

        if (m_CardEquipPopComponent != null)
        {
            string ornamentName = GameApp.GetLocalization().GetText("UILocal", (int)ornamentData.ID);
            m_CardEquipPopComponent.SetData(ornamentName, propertys.Count.ToString(), ornamentData.HPAdd.ToString(), ornamentData.ATKAdd.ToString(), ornamentData.IconName, ornamentData.RimName);
            m_CardEquipPopComponent.Intialize(state);
            m_CardEquipPopComponent.OpenPop();
        }
    }

    /// <summary>
    /// Switches to the LoginScene sub-scene with eLogin3D, but only when the scene manager's login
    /// scene is a LoginScene; otherwise it does nothing.
    /// </summary>
    private void OnGoZhanDouWnd()
    {
        LoginScene theLoginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        if (null != theLoginScene)
        {
            theLoginScene.GoSubScene("LoginScene", PreviousSceneEnum.eLogin3D);
        }
    }
    /// <summary>
    /// 更换装备
    /// </summary>
    public void DoEquipItem()
    {
        if (m_ClickBoxIndex > 0 && m_SelectedEquipItem != null && m_SelectedEquipItemPos >= 0 && m_SelectedEquipItemPos < 6)
        {
            m_AddList.Clear();
            ulong[] put = GetExistUUID((uint)m_CurrentCardID);
            put[m_SelectedEquipItemPos] = m_SelectedEquipItem.UUID;
            m_AddList.Add(m_SelectedEquipItemPos, m_SelectedEquipItem);

            GameApp.GetNetManager().SendGSTReqEquipCard(m_CurrentCardID, put);
            m_SelectedEquipItem = null;
            m_SelectedEquipItemPos = -1;
        }
    }

    /// <summary>
    /// 获取此卡拥有的装备穿戴唯一id，并标识装备pos
    /// </summary>
    /// <returns></returns>
    public ulong[] GetExistUUID(uint dbid)
    {
        ulong[] result = new ulong[6];

        CardOrnamentItem cardOrnamentItem = CardDegreeData.Instance().GetCardOrnametItem(dbid);
        if (cardOrnamentItem != null)
        {
            foreach (OrnamentProperty property in cardOrnamentItem.cardItems)
            {
                if (property.POS < 6 && property.POS >= 0)
                {
                    result[property.POS] = property.UUID;
                }
            }
        }

        return result;
    }
    #endregion

    #region  服务器更新方法
    /// <summary>
    /// 服务器更新再一次装备
    /// </summary>
    public void UpdateSuccessDegree()
    {
        //专精成功关闭等待窗口
        WaitingWnd tmpwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (tmpwnd.IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        SetMengBanBox(true);
        CardDegreeData.Instance().UpdateIncreaseCardDegree((uint)m_CurrentCardID);

        // The card's ornament items are cleared after the degree rises.
        CardDegreeData.Instance().ClearCardOrnametItem((uint)m_CurrentCardID);

        if (m_CardViewComponent != null)
        {
            m_CardViewComponent.PlayAnimation();
        }
        if (m_CardChooseComponent != null)
        {
            m_CardChooseComponent.UpdateLevelState();
        }
        if (m_CardShengJiPopComponent != null)
        {
            CardDegreeLevelData data = CardDegreeData.Instance().GetCardDegreeLevelData((uint)m_CurrentCardID);
            m_CardShengJiPopComponent.SetData("+" + m_OldLevel, "+" + (m_OldLevel + 1),
                m_OldDegreeLevelData.GetBlood(m_OldLevel), m_OldDegreeLevelData.GetBlood(m_OldLevel + 1),
                m_OldDegreeLevelData.GetAttack(m_OldLevel), m_OldDegreeLevelData.GetAttack(m_OldLevel + 1),
                GetExtraAdd(m_OldLevel + 1), GetOpenSkill(m_OldLevel + 1));
        }

    }

    /// <summary>
    /// 服务器返回后再更新装备
    /// </summary>
    public void UpdateSuccessEquip()
    {
        //专精成功关闭等待窗口
        WaitingWnd tmpwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (tmpwnd.IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        foreach (KeyValuePair<int, OrnamentProperty> kvp in m_AddList)
        {
            // The key is the zero-based slot, which matches the index GetExistUUID uses: key 2
            // becomes POS 2.
            kvp.Value.POS = (byte)(kvp.Key);
            CardDegreeData.Instance().UpdateCardOrnametItem((uint)m_CurrentCardID, kvp.Value);
            CardDegreeData.Instance().RemoveOrnamentProperty(kvp.Value.UUID);
        }
        m_AddList.Clear();

        UpDateViewData();
        m_CardChooseComponent.RefreshAllCardNotify();

        m_CardViewComponent.PlayEuipAnimation();
    }

    /// <summary>
    /// 更新卡牌状态
    /// </summary>
    public void UpdateOwnCardState()
    {
        // Forwards to the chooser list with false; the null check covers calls made before
        // InitView.
        if (m_CardChooseComponent != null)
        {
            m_CardChooseComponent.UpdateOwnState(false);
        }
    }
    #endregion

    #region 设置Pet相关

    /// <summary>
    /// 高亮红点
    /// </summary>
    /// <param name="mm_CurPet"></param>
    public void ShowAllHongDian(Pet mm_CurPet)
    {
        //先全部隐藏
        foreach (UISprite redDot in HongDianspr)
        {
            redDot.enabled = false;
        }
        //卡牌必须先获得
        if (m_CardChooseComponent.GetCardHighLevelByDBID(mm_CurPet.DBData.ID) != -1)
        {
            //主角一直会显示
            //强化
            if (CardDegreeData.Instance().IsCardCanEquip((uint) mm_CurPet.DBData.ID, mm_CurPet.Level))
            {
                HongDianspr[2].enabled = true;
            }
            else
            {
                HongDianspr[2].enabled = false;
            }

            //神器、突破
            if (ShenQiData.Instance().IsCardCanHeChengTuPo(mm_CurPet))
            {
                HongDianspr[3].enabled = true;
            }
            else
            {
                HongDianspr[3].enabled = false;
            }

            //突破
            if (mm_CurPet.Level > 10 &&
                GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(10).PlayerLevel)
            {
                uint cadenum = 0;
                //拥有的卡牌的数量
                foreach (var pet in CardData.Instance().GetCardDic())
                {
                    if (pet.Value.DBData.ID == mm_CurPet.DBData.ID && pet.Value.m_NetObjectID != mm_CurPet.m_NetObjectID)
                    {
                        cadenum++;
                    }
                }

                // At BreakThroughNum 6 or more, the && stops the table lookup from running.
                // Example: BreakThroughNum 2 reads entry 3, and with NeedCardNum 2 and three other
                // copies, the sprite lights.
                if (mm_CurPet.BreakThroughNum < 6 &&
                    DBManager.GetDBPet().GetDicPetTuPoDBData()[mm_CurPet.BreakThroughNum + 1].NeedCardNum <= cadenum)
                {
                    HongDianspr[1].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 选择卡牌
    /// </summary>
    /// <param name="pet"></param>
    public void OnSelectCard(Pet pet)
    {
        if (pet == null)
        {
            return;
        }

        if (m_CardChooseComponent.GetCardHighLevelByDBID(pet.DBData.ID) == -1 && m_CurWndStatus != eCurWndStatus.WS_Main)
        {
            string text = GameApp.GetLocalization().GetText("UILocal", "28565");
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
            return;
        }

        m_CurrentCardID = pet.DBData.ID;
        m_CurPet = pet;

        //高亮红点
        ShowAllHongDian(m_CurPet);

        // In the main state, ZhuanJingRenWuWnd is opened if it is closed. A pet with a server
        // instance is loaded by its net ID. A DB-only pet resets ZhuanJingGetPet's active IDs,
        // loads the DB pet, and opens CardFromWnd, initialised with that pet.
        if (m_CurWndStatus == eCurWndStatus.WS_Main)
        {
            if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("ZhuanJingRenWuWnd", false, true, eUILayer.MaxLayer);
            }

            if (pet.m_NetObjectID != 0)
            {
                ZhuanJingGetPet.Instance.getPet(pet.m_NetObjectID);
            }
            else
            {
                ZhuanJingGetPet.Instance.ActiveID = 0;
                ZhuanJingGetPet.Instance.DBActiveID = 0;
                ZhuanJingGetPet.Instance.GetDBPet(pet.DBData.ID);
                GameApp.GetUIManager().OpenWnd("CardFromWnd", true, true, eUILayer.MaxLayer);
                CardFromWnd tmpwnd = GameApp.GetUIManager().GetWnd("CardFromWnd") as CardFromWnd;
                tmpwnd.Init(m_CurPet);
            }

        }
        else if (m_CurWndStatus == eCurWndStatus.WS_ZhuanJing)
        {
            //拥有此卡牌或者主角卡牌
            if (!ThisCardIsOwned(m_CurrentCardID) && !IsMainPet(m_CurrentCardID))
            {
                string text = GameApp.GetLocalization().GetText("UILocal", "60523");
                GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
                SetZhuanJingButton(false);
                return;
            }

            //满级或者主角禁专精
            if (IsLevelTop((uint)m_CurrentCardID) || IsMainPet(m_CurrentCardID))
            {
                SetZhuanJingButton(false);
            }
            else
            {
                SetZhuanJingButton(true);
            }

            // The cost label shows the next degree's price, prefixed with FontMgr.FontColor_Red
            // when gold is short. Example: degree 3 prices degree 4 by the pet's rank, and no
            // property prices degree 1. At degree 10 or above it shows "0".
            if (CardDegreeData.Instance().GetCardZhuanJingDegree((uint)m_CurPet.DBData.ID) < 10)
            {
                CardOrnamentProperty cardOrnamentPorperty =
                    CardDegreeData.Instance().GetCardOrnamentProperty((uint)m_CurrentCardID);
                if (cardOrnamentPorperty != null)
                {
                    int cost = CardDegreeData.Instance()
                        .GetDegreeCost(m_CurPet.DBData.Rank, (int) cardOrnamentPorperty.CardDegree + 1);
                    if (GameApp.GetMainRole().Gold < cost)
                    {
                        m_CardViewComponent.CostNum_.text = FontMgr.FontColor_Red + cost;
                    }
                    else
                    {
                        m_CardViewComponent.CostNum_.text = cost.ToString();
                    }
                }
                else
                {
                    int cost = CardDegreeData.Instance().GetDegreeCost(m_CurPet.DBData.Rank, 1);
                    if (GameApp.GetMainRole().Gold < cost)
                    {
                        m_CardViewComponent.CostNum_.text = FontMgr.FontColor_Red + cost;
                    }
                    else
                    {
                        m_CardViewComponent.CostNum_.text = cost.ToString();
                    }
                }
            }
            else
            {
                m_CardViewComponent.CostNum_.text = "0";
            }

            UpDateViewData();
        }
        else if (m_CurWndStatus == eCurWndStatus.WS_ShenQi)
        {
            // In the ShenQi branch, a DB-only pet gets notice 10382 and the panel is not
            // refreshed.
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "10382"), true);
                return;
            }
            UpDateShenQiData();
        }

        else if (m_CurWndStatus == eCurWndStatus.WS_QiangHua)
        {

            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "28565"), true);
                return;
            }

            // In the QiangHua and TuPo branches, the panel reloads only when the chosen pet's net
            // ID differs from the static one, so reselecting the same pet does nothing.
            if (QiangHuaTemplate.SelectedRoleID != m_CurPet.m_NetObjectID)
            {
                QiangHuaTemplate.SelectedRoleID = m_CurPet.m_NetObjectID;
                QiangHuaTemplate.Instance.ShowRenwu();
                QiangHuaTemplate.Instance.ReSet();
            }
        }
        else if (m_CurWndStatus == eCurWndStatus.WS_TuPo)
        {
            if (m_CurPet.m_NetObjectID == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "28565"), true);
                return;
            }

            if (TuPoPanel.ToPoRoleID != m_CurPet.m_NetObjectID)
            {
                TuPoPanel.ToPoRoleID = m_CurPet.m_NetObjectID;
                TuPoPanel.Instance.ShowRenwu();
                TuPoPanel.Instance.init();
            }
        }
    }
    /// <summary>
    /// Only the sprite changes between FangAnNiu and FangAnNiuQuSe. The click listener stays
    /// attached, and OnQuickZhuanJing still runs its own checks.
    /// </summary>
    public void SetZhuanJingButton(bool enable)
    {
        if (m_CardViewComponent.SendEqiupButton != null)
        {
            if (enable)
            {
                m_CardViewComponent.SendEqiupButton.GetComponentInChildren<UISprite>().spriteName = "FangAnNiu";
            }
            else
            {
                m_CardViewComponent.SendEqiupButton.GetComponentInChildren<UISprite>().spriteName = "FangAnNiuQuSe";
            }
        }
    }
    /// <summary>
    /// Runs only with a card view and a selected card, and reads m_CurPet, which OnSelectCard sets
    /// together with m_CurrentCardID. It rebuilds the model, takes the old-level snapshot, fills
    /// the stats, and computes the glow last. The glow is set even when the degree data or the pet
    /// data is missing.
    /// </summary>
    public void UpDateViewData()
    {
        if (m_CardViewComponent != null && m_CurrentCardID > 0)
        {
            int cardLevel = 0;
            //使用服务器来的id来获取专精等级
            if (m_CurPet.m_NetObjectID != 0)
            {
                ZhuanJingGetPet.Instance.getPet(m_CurPet.m_NetObjectID);
            }
            else
            {
                ZhuanJingGetPet.Instance.GetDBPet(m_CurPet.DBData.ID);
            }

            m_CardViewComponent.CreatePlayer(m_CurrentCardID);
            CardDegreeLevelData data = CardDegreeData.Instance().GetCardDegreeLevelData((uint)m_CurrentCardID);
            CardOrnamentProperty cardOrnamentPorperty =
                CardDegreeData.Instance().GetCardOrnamentProperty((uint) m_CurrentCardID);
            m_OldDegreeLevelData = data;
            if (cardOrnamentPorperty != null)
            {
                cardLevel = (int) cardOrnamentPorperty.CardDegree;
            }
            m_OldLevel = cardLevel;

            DBPetData pdb = DBManager.GetDBPet().GetPetData(m_CurrentCardID);
            List<string> allextratext = new List<string>();
            if (data != null && pdb != null)
            {
                m_CardViewComponent.SetAddBloodExtraValue((int) data.GetBlood(cardLevel));
                m_CardViewComponent.SetAddAttackExtraValue((int) data.GetAttack(cardLevel));

                m_CardViewComponent.SetPlayerName(pdb.Name);
                m_CardViewComponent.SetZhuanJingLevel(cardLevel);
                // The next need level is -1 at top degree; otherwise it is the need level for
                // degree + 1 at the pet's rank.
                m_CardViewComponent.SetNextZhuanJingNeedLevel(IsLevelTop((uint) m_CurrentCardID)
                    ? -1
                    : CardDegreeData.Instance().GetDegreeNeedLevel(pdb.Rank, cardLevel + 1));
                for (int i = 1; i < 11; i++)
                {
                    //有精炼等级
                    uint[] addarr = data.GetDeg(i);
                    // Each of the ten rows is marked as reached when the card's degree is at or
                    // above the row's degree. Example: degree 4 marks a row at 3 as reached and a
                    // row at 5 as not reached.
                    m_CardViewComponent.SetExtraValue(i - 1, (int) addarr[0], (int) addarr[1], (int) addarr[2],
                        (cardLevel >= addarr[0]));
                }

                int atk = 0;
                int hp = 0;
                List<int> open = new List<int>();
                // Both lists are pre-filled with six -1 values, so the index assignments below
                // work and an unowned card reports -1 for every slot.
                while (open.Count < 6)
                {
                    open.Add(-1);
                }
                List<int> have = new List<int>();
                while (have.Count < 6)
                {
                    have.Add(-1);
                }

                //判断是否已经拥有此卡牌
                if (ThisCardIsOwned(m_CurrentCardID) || IsMainPet(m_CurrentCardID))
                {
                    //设置装备

                    CardOrnamentItem cardOrnamentItem =
                        CardDegreeData.Instance().GetCardOrnametItem((uint) m_CurrentCardID);
                    if (cardOrnamentItem != null)
                    {
                        //额外属性加成
                        foreach (OrnamentProperty property in cardOrnamentItem.cardItems)
                        {
                            OrnamentData dp = CardDegreeData.Instance().GetOrnamentData(property.DBID);
                            if (dp != null)
                            {
                                atk += (int) dp.ATKAdd;
                                hp += (int) dp.HPAdd;
                            }
                        }
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        open[i] = (IsEquipInPos((uint) m_CurrentCardID, i + 1));
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        have[i] = (HasEquipItem(i + 1));
                    }

                    if (IsMainPet(m_CurrentCardID))
                    {
                        for (int i = 0; i < open.Count; i++)
                        {
                            open[i] = -1;
                        }
                    }
                }

                List<string> allequipicon = new List<string>();
                List<string> allequipFrame = new List<string>();
                // Slots whose fitting has no ornament data get "Empty" as both icon and frame, so
                // the lists always hold six entries.
                for (uint i = 0; i < 6; i++)
                {
                    uint fitingID = GetEquipByPos((uint) m_CurrentCardID, i + 1);
                    OrnamentData od = CardDegreeData.Instance().GetOrnamentData(fitingID);
                    if (od != null)
                    {
                        allequipicon.Add(od.IconName);
                        allequipFrame.Add(od.RimName);
                    }
                    else
                    {
                        allequipicon.Add("Empty");
                        allequipFrame.Add("Empty");
                    }
                }
                m_CardViewComponent.SetEquipItems(allequipicon, allequipFrame, open, have);
                m_CardViewComponent.SetAddAttackValue(atk);
                m_CardViewComponent.SetAddBloodValue(hp);
            }
            else
            {
                //非法ID
            }
            goZhuanJingOutGlow.SetActive(IsCanZhuanJing());
        }
    }

    /// <summary>
    /// 更新神器
    /// </summary>
    public void UpDateShenQiData()
    {
        //使用服务器来的id来获取专精等级
        if (m_CurPet.m_NetObjectID != 0)
        {
            ZhuanJingGetPet.Instance.getPet(m_CurPet.m_NetObjectID);
        }
        else
        {
            ZhuanJingGetPet.Instance.GetDBPet(m_CurPet.DBData.ID);
        }

        if (m_ShenQiComponent != null && m_ShenQiComponent.gameObject.activeSelf)
        {
            m_ShenQiComponent.SetShenQiProperty(m_CurPet);
        }

    }
    /// <summary>
    /// 更新当前神器
    /// </summary>
    /// <param name="operType">-1 增加 顺序为0,1,2,3</param>
    public void UpDateCurShenQiData(int operType)
    {
        //使用服务器来的id来获取专精等级
        if (m_CurPet.m_NetObjectID != 0)
        {
            ZhuanJingGetPet.Instance.getPet(m_CurPet.m_NetObjectID);
        }
        else
        {
            ZhuanJingGetPet.Instance.GetDBPet(m_CurPet.DBData.ID);
        }

        if (m_ShenQiComponent != null && m_ShenQiComponent.gameObject.activeSelf)
        {
            m_ShenQiComponent.UpdateCurShenQiProperty(operType);
        }
    }

    /// <summary>
    /// 神器突破
    /// </summary>
    /// <returns></returns>
    public ShenQiTuPoComponent GetTuPoComponent()
    {
        return m_ShenQiTuPoComponent;
    }
    #endregion

    #region 强化

    /// <summary>
    /// 在列表里面保留现在的对象，为散装数据处理用
    /// </summary>
    /// <param name="thisPet"></param>
    public void ResetQiangHua(Pet thisPet)
    {
        m_CardChooseComponent.ReSetQiangHuaCard(thisPet);
    }
    #endregion
}
