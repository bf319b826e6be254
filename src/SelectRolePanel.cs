/*
 * Lists the player's cards for a strengthening flow in one of two modes chosen by the static
 * CanSelectAll: single mode picks one target into QiangHuaTemplate.SelectedRoleID, and multi mode
 * builds QiangHuaTemplate.SelectedNumIDList with a live experience preview for the target. init
 * filters the card dictionary into allPet, SortInit or SortInitSingle orders it through sortText,
 * and SelectRole tears down the old grid and queues the new order in InitPet. Update then creates
 * up to three cards per step, paced by elapsed time. Card clicks write straight into the
 * QiangHuaTemplate statics, and both exit buttons close this window and reopen QiangHuaWnd; the
 * back button first overwrites the selection with TempID and TempList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectRolePanel : MonoBehaviour
{
    /// <summary>
    /// 用于调用变量
    /// </summary>
    public static SelectRolePanel Instance;
    public UILabel TitleLabel ;
    /// <summary>
    /// Mode switch read by init, SelectRole, SortInit and YesSend: true means multi-select of cards
    /// to consume, false means choosing a single target card.
    /// </summary>
    public static bool CanSelectAll;
    /// <summary>
    /// Toggled by sortAlready; while true, SortInit lists only pets whose m_iBattledLocation is
    /// above zero.
    /// </summary>
    private bool isAlreadyBattle;

    private GameObject prefabRole;
    public GameObject ListParent;
    private GameObject ShowSinglePrefab;
    private GameObject ShowSingle;

    private CardTemplateControl SingleCardTemplate;
    private CardTemplateControl MutiCardTemplate;
    private CardTemplateControl BasicCardTemplate;

    /// <summary>
    /// 选中的单个角色UniqueId标识（唯一）
    /// </summary>
    public static ulong TempID=0;
    /// <summary>
    /// 选中的多个角色UniqueId标识
    /// </summary>
    public static List<ulong> TempList = new List<ulong>();

    public GameObject sortRace;
    public GameObject sortRank;
    public GameObject sortOther;
    /// <summary>
    /// Candidate pool built once by init; every later sort and rebuild works from this list.
    /// </summary>
    private List<Pet> allPet = new List<Pet>();

    public Transform DisappearObj;
    /// <summary>
    /// Controls of the cards currently built under ListParent; SelectRole destroys their objects
    /// and empties this list before a rebuild.
    /// </summary>
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();
    /// <summary>
    /// True while slot 1 offers "deselect all"; Update sets it false as soon as it builds a card
    /// that is not in the selection.
    /// </summary>
    private bool isAll=true;
    /// <summary>
    /// Build flags polled by Update; SelectRole sets the one for the current mode and Update clears
    /// it once every queued pet has been processed.
    /// </summary>
    private bool InitSingleRoleSw;
    private bool InitAllRoleSw;

    /// <summary>
    /// Ordered queue for Update; in single mode it already excludes pets chosen as materials, in
    /// multi mode Update does its own filtering.
    /// </summary>
    private List<Pet> InitPet = new List<Pet>();
    /// <summary>
    /// Seconds since the build started; the batch starting at indexPlus is made once this exceeds
    /// indexPlus * 0.01, so the batch at index 6 waits for more than 0.06 s.
    /// </summary>
    private float TimeTipCount;
    private int indexPlus;

    private ButtonGroup btnSet;
    public UILabel ExpLabel;
    public UILabel DengJiLabel;
    public Transform MyExpTrans;
    public GameObject ExpPreviewPosition;
    /// <summary>
    /// Naming counter for created card objects, reset to 0 by each SelectRole.
    /// </summary>
    private int Col=0;
    void Awake()
    {
        Instance = this;
        //添加切换按键
        if (null == btnSet)
        {
            // The button group is attached to this panel's parent, not to the panel, so it sits
            // beside the list.
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        // Slot 0 confirms and slot 4 goes back; slot 1 is filled later, by init in multi mode or
        // by the first build step of Update in single mode.
        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", YesSend);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThisWnd);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        if (CanSelectAll)
        {
            // Multi mode starts slot 1 in its "deselect all" state, matching isAll's initial true;
            // AllSelect swaps the label on each press.
            btnSet.SetButton (1, ButtonGroup.ButtonColor.eBC_YELLOW, "20043", "JuJue", AllSelect);
            TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 20425); //"全部选择";

        }
        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
        UIEventListener.Get(sortRace).onClick = sortRaceOpen;
        UIEventListener.Get(sortRank).onClick = sortRankOpen;
        UIEventListener.Get(sortOther).onClick = sortOtherOpen;

        
        //获得所有英雄
        foreach (KeyValuePair<ulong, Pet> kv in CardData.Instance().GetCardDic())
        {
            // A card is considered only if it has DBData, a non-zero key and is not among
            // TeamWndPanel.BattleInfo's values; any other card is just logged.
            if (kv.Value.DBData != null && kv.Key != 0 && !TeamWndPanel.BattleInfo.ContainsValue(kv.Key))
            {
                if (CanSelectAll)
                {
                    // Multi mode drops these three DBData IDs outright; YesSend checks the same
                    // three IDs to choose its notification.
                    if (kv.Value.DBData.ID != 101501 && kv.Value.DBData.ID != 101410 && kv.Value.DBData.ID != 101308)
                    {
                        //星级小于4（没有4星角色）也可以
                        if (kv.Value.DBData.Rank <= 3)
                        {
                            allPet.Add(kv.Value);
                            continue;
                        }
                        else
                        if (kv.Value.DBData.Skill2ID == string.Empty || kv.Value.DBData.Skill2ID == "0")
                        {
                            allPet.Add(kv.Value);
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }

                }
                else
                {
                    // Single mode keeps only cards with a real Skill2ID, so a rank 2 card with
                    // Skill2ID "12" appears in both modes, while the rank 5 card with "0" never
                    // appears here.
                    if (kv.Value.DBData.Skill2ID != string.Empty && kv.Value.DBData.Skill2ID != "0")                    
                    {
                        allPet.Add(kv.Value);

                    }
                    else 
                    { 
                        continue;
                    }
                }

            }
            else
            {
                GameApp.GetGameConsole().Log("Name+++ID" + kv.Key);
            }
        }

        // Single mode uses SortInitSingle, which applies QiangHuaSort whatever sort options are
        // set.
        if (CanSelectAll)
        {
            SortInit();
        }
        else
        {
            SortInitSingle();
        }
    }
    /// <summary>
    /// 点击排序事件出发
    /// </summary>
    /// <param name="go">点击对象</param>
    private void sortRaceOpen(GameObject go)
    {
        // Index 0, 1 and 2 select the race, rank and other sort categories; if the sort window is
        // already open it is only re-initialised instead of reopened.
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(0, "SelectRoleWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(0, "SelectRoleWnd");
        }
    }
    /// <summary>
    /// 点击排序事件出发
    /// </summary>
    /// <param name="go">点击对象</param>
    private void sortRankOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(1, "SelectRoleWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(1, "SelectRoleWnd");
        }
    }
    /// <summary>
    /// 点击排序事件出发
    /// </summary>
    /// <param name="go">点击对象</param>
    private void sortOtherOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(2, "SelectRoleWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(2, "SelectRoleWnd");
        }
    }
    /// <summary>
    /// 点击排序事件出发
    /// </summary>
    /// <param name="go">点击对象</param>
    private void sortAlready(GameObject go)
    {

        // Registered only by the single-mode build in Update; each press flips the battle-only
        // filter, relabels slot 1 and rebuilds the list unless allPet is empty.
        isAlreadyBattle = !isAlreadyBattle;
        if (isAlreadyBattle)
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20431", "KaPaiTuJian", sortAlready);
            if (allPet.Count == 0)
            {
                return;
            }
            SortInit();
        }
        else
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", sortAlready);
            if (allPet.Count == 0)
            {
                return;
            }
            SortInit();
        }
    }
    /// <summary>
    /// 返回按钮(修改返回状态)
    /// </summary>
    /// <param name="go"></param>
    private void CloseThisWnd(GameObject go)
    {
        // Clear before AddRange so the stored list replaces the current selection instead of being
        // appended to it.
        QiangHuaTemplate.SelectedNumIDList.Clear();
        QiangHuaTemplate.SelectedNumIDList.AddRange(TempList);
        QiangHuaTemplate.SelectedRoleID = TempID;

        // Both exits reactivate CardZhuanJingWnd and reopen QiangHuaWnd, then PanelInit refreshes
        // it with the selection now in QiangHuaTemplate.
        GameApp.GetUIManager().CloseWnd("SelectRoleWnd");
        GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(true);
        GameApp.GetUIManager().OpenWnd("QiangHuaWnd", false, true, eUILayer.MaxLayer);
        QiangHuaTemplate.Instance.PanelInit();
    }
    /// <summary>
    /// 点击确认按钮
    /// </summary>
    /// <param name="go">点击对象</param>
    private void YesSend(GameObject go)
    {
        // Single mode refuses to confirm a target already at its MaxLevel: a notification pops and
        // the window stays open.
        if (QiangHuaTemplate.SelectedRoleID != 0 && !CanSelectAll && CardData.Instance().GetCardByUniqueID(QiangHuaTemplate.SelectedRoleID).Level == CardData.Instance().GetCardByUniqueID(QiangHuaTemplate.SelectedRoleID).PropertyValue.MaxLevel)
        {
            int tempID = CardData.Instance().GetCardByUniqueID(QiangHuaTemplate.SelectedRoleID).DBData.ID;
            // The three IDs excluded in multi mode get a different notification text from other
            // maxed cards.
            if (tempID != 101308 && tempID != 101410 && tempID != 101501)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd( "28126", true);
            }
            else
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("28127", true);
            }
           
            return;
        }
        // After a single-mode confirm the sort indexes go back to 0, so the next SortInit falls
        // back to QiangHuaSort; multi mode keeps the user's choices.
        if (!CanSelectAll)
        {
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 0;
        }
        GameApp.GetUIManager().CloseWnd("SelectRoleWnd");
        GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(true);
        GameApp.GetUIManager().OpenWnd("QiangHuaWnd", false, true, eUILayer.MaxLayer);
        QiangHuaTemplate.Instance.PanelInit();
    }
    /// <summary>
    /// retrun data to tempData
    /// </summary>
    void OnDestroy()
    {
        // Static state outlives the panel, so it is reset here; the next opening starts with no
        // stored selection and SelectRoleWnd finds the new instance.
        Instance = null;
        allPet.Clear();
        TempID = 0;
        TempList.Clear();
        if (btnSet)
            btnSet = null;
        if (ShowSingle != null)
            ShowSingle = null;
        prefabRole = null;
        SingleCardTemplate = null;
        BasicCardTemplate = null;
        // Destroys whatever card controls remain before the list is emptied.
        foreach (CardTemplateControl cardTemp in allListCard)
        {
            if (cardTemp != null)
                DestroyImmediate(cardTemp);
        }
        allListCard.Clear();

    }
    /// <summary>
    /// 外部获取排序后的角色数据并通过名称与ID显示(重要)
    /// </summary>
    /// <param name="tempInt">list整形数字</param>
    public void SelectRole(List<Pet> tempInt)
    {
        // Existing cards are destroyed immediately so the Reposition below sees only what is left
        // in the grid.
        Col = 0;
            if (allListCard.Count > 0)
            {
                foreach (CardTemplateControl cardTemp in allListCard)
                {
                    DestroyImmediate(cardTemp.gameObject);
                }
                allListCard.Clear();

            }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        // In multi mode the whole sorted list is queued, and grouped pets and the target are
        // skipped while building; the experience bar is refreshed at once from the current
        // selection.
        if (CanSelectAll)
        {
            InitPet.Clear();
            InitPet.AddRange(tempInt);
            InitAllRoleSw = true;
            indexPlus = 0;
            TimeTipCount = 0;
            SetExpInfo(QiangHuaTemplate.SelectedNumIDList);
        }
        else
        {
            // Single mode hides the experience bar and leaves out pets already chosen as
            // materials, so a consumed card cannot also be the target.
            MyExpTrans.parent.gameObject.SetActive(false);
            InitPet.Clear();
            foreach (Pet pet in tempInt)
            {
                if (!QiangHuaTemplate.SelectedNumIDList.Contains(pet.m_NetObjectID))
                    InitPet.Add(pet);
            }
            // Restarting indexPlus and TimeTipCount makes the first batch appear on the next
            // frame.
            InitSingleRoleSw = true;
            indexPlus = 0;
            TimeTipCount = 0;
        }

    }
    /// <summary>
    /// 角色图鉴
    /// </summary>
    /// <param name="ID">网络ID</param>
    private void Preview(ulong ID)
    {
        // Called through ZuDuiGetPet.OnClickPreview, which SetPet subscribes only once, when it
        // creates the detail view.
        GameApp.GetUIManager().OpenWnd("PreviewWnd",true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        PreviewWnd.mInstance.InitWndStr("", "", "SelectRoleWnd");
    }
    /// <summary>
    /// 多选角色(选中状态)
    /// </summary>
    /// <param name="go">点击对象</param>
    private void SelectAllEnable(GameObject go)
    {
        // Toggles the clicked card in SelectedNumIDList by CardId, with state 1 for selected and 0
        // for not.
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (BasicCardTemplate!=null)
            BasicCardTemplate.TempBigger (1);
        if (QiangHuaTemplate.SelectedNumIDList.Contains(go.GetComponent<CardTemplateControl>().CardId ))
        {
            go.GetComponent<CardTemplateControl>().setState(0);
            QiangHuaTemplate.SelectedNumIDList.Remove(go.GetComponent<CardTemplateControl>().CardId );
        }
        else
        {
            go.GetComponent<CardTemplateControl>().setState(1);
            QiangHuaTemplate.SelectedNumIDList.Add(go.GetComponent<CardTemplateControl>().CardId );
        }
        
        // Only the last clicked card stays enlarged: the previous one and the default
        // BasicCardTemplate shrink back to 1 and the clicked one grows to 1.1.
        if (MutiCardTemplate != null)
            MutiCardTemplate.TempBigger(1);
        MutiCardTemplate = go.GetComponent<CardTemplateControl>();
        MutiCardTemplate.TempBigger(1.1f);
        // The preview is recomputed and the clicked pet is shown in the detail view even when it
        // was just deselected.
        SetExpInfo(QiangHuaTemplate.SelectedNumIDList);
        SetPet(MutiCardTemplate.CardId);
    }
    /// <summary>
    /// 单选角色(选中状态)
    /// </summary>
    /// <param name="go">点击对象</param>
    private void SelectSingle(GameObject go)
    {
        // Clicking the current target clears SelectedRoleID; clicking another card resets the
        // previous one and makes the clicked card the target.
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (BasicCardTemplate != null)
            BasicCardTemplate.TempBigger(1);
        if (QiangHuaTemplate.SelectedRoleID == go.GetComponent<CardTemplateControl>().CardId)
        {
            QiangHuaTemplate.SelectedRoleID = 0;
            go.GetComponent<CardTemplateControl>().setState(0);
        }
        else
        {
            if (SingleCardTemplate != null)
            {
                SingleCardTemplate.setState(0);
                SingleCardTemplate.TempBigger(1);
            }
            QiangHuaTemplate.SelectedRoleID = go.GetComponent<CardTemplateControl>().CardId;
            SingleCardTemplate = go.GetComponent<CardTemplateControl>();
            SingleCardTemplate.setState(1);
            SingleCardTemplate.TempBigger(1.1f);
        }
        // After a deselect SingleCardTemplate still points at the clicked card, so the detail view
        // keeps showing that pet.
        SetPet(SingleCardTemplate.CardId);
    }

    /// <summary>
    /// Creates the detail view once at a fixed spot and subscribes Preview then; later calls only
    /// load another pet into it.
    /// </summary>
    private void SetPet(ulong PetID)
    {
        if (ShowSingle == null)
        {
            ShowSingle = NGUITools.AddChild(gameObject, ShowSinglePrefab);
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
            ShowSingle.transform.localPosition = new Vector3(-365,-286,0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else
        {
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
        }
    }
    /// <summary>
    /// 多选全部角色（取消选择）
    /// </summary>
    /// <param name="go">点击对象</param>
    private void AllSelect(GameObject go)
    {
        // Deselect all removes only the queued pets' IDs, so IDs from outside this list stay in
        // SelectedNumIDList.
        if (isAll)
        {
            isAll = false;
            foreach (Pet tempPet in InitPet)
            {
                if (QiangHuaTemplate.SelectedNumIDList.Contains(tempPet.m_NetObjectID))
                {
                    QiangHuaTemplate.SelectedNumIDList.Remove(tempPet.m_NetObjectID);
                }
            }
            foreach (CardTemplateControl card in allListCard)
            {
                card.setState(0);
            }
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20037", "TianJiaHaoYou", AllSelect );
        }
        else
        {
            // Select all skips grouped pets, the target and IDs already present, the same rule
            // Update uses to build cards, so every built card can be marked 1.
            isAll = true;
            // Pets still waiting in InitPet are added too, and Update marks their cards selected
            // when it creates them.
            foreach (Pet tempPet in InitPet)
            {
                if (!tempPet.isInGroupData())
                {
                    if (QiangHuaTemplate.SelectedRoleID != tempPet.m_NetObjectID)
                        if (!QiangHuaTemplate.SelectedNumIDList.Contains(tempPet.m_NetObjectID))
                        {
                            QiangHuaTemplate.SelectedNumIDList.Add(tempPet.m_NetObjectID);
                        }
                }
            }
            foreach (CardTemplateControl card in allListCard)
            {
                card.setState(1);
            }
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW,"20043","JuJue", AllSelect);


        }
        SetExpInfo(QiangHuaTemplate.SelectedNumIDList);
    }
    /// <summary>
    /// 外部排序更新
    /// </summary>
    public void SortInit()
    {
        //外部排序的数据更新
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];        
        // With no candidates only the labels change and the list is not rebuilt.
        if (allPet.Count > 0)
        {
            if (isAlreadyBattle)
            {
                if (allPet.Count == 0)
                {
                    return;
                }
                //显示上阵卡牌
                List<Pet> AlreadyBattle = new List<Pet>();
                foreach (Pet pet in allPet)
                {
                    if (pet.m_iBattledLocation > 0)
                    {
                        AlreadyBattle.Add(pet);
                    }
                }
                // QiangHuaSort is used only in single mode with all three sort indexes at 0; multi
                // mode goes through totleSort here in every case.
                if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 0&& !CanSelectAll)
                {
                    SelectRole(sortText.QiangHuaSort(AlreadyBattle));
                }
                else
                {
                    SelectRole(sortText.totleSort(AlreadyBattle));
                }
            }
            else
            {
                if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 0 && !CanSelectAll)
                {
                    Debuger.Log("&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&");
                    SelectRole(sortText.QiangHuaSort(allPet));

                }
                else
                {
                    SelectRole(sortText.totleSort(allPet));
                }
            }
        }
    }
    /// <summary>
    /// 外部排序更新
    /// </summary>
    public void SortInitSingle()
    {
        //外部排序的数据更新
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];        
        if (allPet.Count > 0)
        {
            SelectRole(sortText.QiangHuaSort(allPet));
        }
    }
    /// <summary>
    /// 显示经验条
    /// </summary>
    /// <param name="EatList"></param>
    public void SetExpInfo(List<ulong> EatList)
    {
        if (QiangHuaTemplate.SelectedRoleID != 0)
        {
            Pet tempPet = CardData.Instance().GetCardByUniqueID(QiangHuaTemplate.SelectedRoleID);
            if (ExpPreviewPosition.GetComponentInChildren<CardTemplateControl>() == null)
            {
                GameObject card = NGUITools.AddChild(ExpPreviewPosition, prefabRole);
                card.GetComponent<CardTemplateControl>().CardInit(false, false, .4f, tempPet);
                card.transform.localPosition = Vector3.zero;
            }
            // Total experience is the target's level total for its rank plus CurExp; each material
            // adds its own total plus CurExp plus its DBData.EXP, for example 1000 + 50 plus a
            // material worth 200 + 0 + 30 gives 1280.
            int tempexp = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)tempPet.Level, tempPet.DBData.Rank) + (int)tempPet.CurExp;
            foreach (ulong tempID in EatList)
            {
                Pet eatPet = CardData.Instance().GetCardByUniqueID(tempID);
                tempexp += (DBManager.GetDBCardLevelup().GetTotalExpByRank((int)eatPet.Level, eatPet.DBData.Rank) + (int)eatPet.CurExp) * 1 + eatPet.DBData.EXP;
            }
            // The combined total is turned into level and progress, passing the target's MaxLevel.
            PreviewLevelUpData data = DBManager.GetDBCardLevelup().GetPreviewData(tempexp, tempPet.DBData.Rank, (int)tempPet.PropertyValue.MaxLevel);
            ExpLabel.text = data.ThisTimeCurrentExp + "/" + data.ThisTimeMaxExp;
            // The label is written first, so it can still read 0, while the bar below gets at
            // least 1.
            if(data.ThisTimeCurrentExp == 0)
            {
                data.ThisTimeCurrentExp = 1;
            }
            DengJiLabel.text = GameApp.GetLocalization().GetText("UILocal", 20012) + ":" + data.Level;

            // Bar width is progress times 250, for example 300 of 1200 gives 62.5; at level 100
            // the bar is drawn full.
            if (data.Level != 100)
            {
                MyExpTrans.transform.localScale = new Vector3((float)data.ThisTimeCurrentExp / (float)data.ThisTimeMaxExp * 250, 18, 1);
            }
            else
            {
                MyExpTrans.transform.localScale = new Vector3(250, 18, 1);
            }
        }
    }

    /// <summary>
    /// Builds at most one batch per frame, and only when TimeTipCount has passed indexPlus * 0.01.
    /// </summary>
    void Update()
    {
                if (InitSingleRoleSw)
                {
                    TimeTipCount += Time.deltaTime;
                    if (TimeTipCount > indexPlus * .01)
                    {
                        // Up to three pets per batch; the index check stops the last batch at the
                        // end of InitPet.
                        for (int i = 0; i < 3; i++)
                        {
                            if (indexPlus + i < InitPet.Count)
                            {
                                GameObject gameobject = NGUITools.AddChild(ListParent, prefabRole);
                                gameobject.GetComponent<CardTemplateControl>().CardInit(true, true, 1, InitPet[indexPlus + i]);
                                gameobject.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, .4f);
                                gameobject.name = "CardTempalte" + Col;
                                Col += 1;
                                UIEventListener.Get(gameobject).onClick = SelectSingle;
                                // The card matching the current target is enlarged, marked
                                // selected and shown in the detail view.
                                if (QiangHuaTemplate.SelectedRoleID == InitPet[indexPlus + i].m_NetObjectID)
                                {
                                    SetPet(InitPet[indexPlus + i].m_NetObjectID);
                                    SingleCardTemplate = gameobject.GetComponent<CardTemplateControl>();
                                    SingleCardTemplate.TempBigger(1.1f);
                                    SingleCardTemplate.setState(1);
                                }
                                // Pets with group data get state 2, which overrides the selected
                                // state set just above.
                                if (InitPet[indexPlus + i].isInGroupData())
                                {
                                    gameobject.GetComponent<CardTemplateControl>().setState(2);
                                }
                                allListCard.Add(gameobject.GetComponent<CardTemplateControl>());
                            }
                        }
                        // Slot 1 is still empty only in single mode, so the battle filter button
                        // and title are set on the first batch.
                        if (btnSet.GetButtonByPos(1) == null)
                        {
                            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", sortAlready);
                            TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 20443);
                        }
                        // With no target, the first card in the grid is enlarged and shown as a
                        // default preview without being selected.
                        if (BasicCardTemplate == null && QiangHuaTemplate.SelectedRoleID == 0 &&ListParent.GetComponentsInChildren<CardTemplateControl>().Length > 0)
                        {
                            BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
                            BasicCardTemplate.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                            SetPet(BasicCardTemplate.CardId);
                        }
                        indexPlus += 3;
                        ListParent.GetComponent<UIGrid>().Reposition();


                        // Once every queued pet has been processed, an empty result removes the
                        // detail view; otherwise the scroll panel is clamped and the build state
                        // reset.
                        if (indexPlus >= InitPet.Count)
                        {
                            if (allListCard.Count == 0)
                            {
                                if (ShowSingle != null)
                                {
                                    DestroyImmediate(ShowSingle);
                                }
                                return;

                            }
                            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                            InitSingleRoleSw = false;
                            indexPlus = 0;
                            TimeTipCount = 0;
                        }
                    }
                }
                if (InitAllRoleSw)
                {
                    TimeTipCount += Time.deltaTime;                    
                    if (TimeTipCount > indexPlus * .01)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Grouped pets and the current target are skipped but still use up
                            // their index, so a batch can create fewer than three cards.
                            if ((indexPlus + i < InitPet.Count) && !InitPet[indexPlus + i].isInGroupData() && QiangHuaTemplate.SelectedRoleID != InitPet[indexPlus + i].m_NetObjectID)
                            {
                                GameObject gameobject = NGUITools.AddChild(ListParent, prefabRole);
                                gameobject.GetComponent<CardTemplateControl>().CardInit(true, true, 1, InitPet[indexPlus + i]);
                                gameobject.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, .4f);
                                gameobject.name = "CardTempalte" + Col;
                                Col += 1;
                                UIEventListener.Get(gameobject).onClick = SelectAllEnable;
                                // Cards already in the selection are marked 1; the first of them
                                // becomes the highlighted card and the detail view only while that
                                // view does not exist yet.
                                if (QiangHuaTemplate.SelectedNumIDList.Contains(InitPet[indexPlus + i].m_NetObjectID))
                                {
                                    if (ShowSingle == null)
                                    {
                                        MutiCardTemplate = gameobject.GetComponent<CardTemplateControl>();
                                        MutiCardTemplate.TempBigger(1.1f);
                                        SetPet(InitPet[indexPlus + i].m_NetObjectID);
                                    }
                                    gameobject.GetComponent<CardTemplateControl>().setState(1);
                                }
                                else
                                {
                                    // Any unselected card means not all are selected, so slot 1
                                    // switches to "select all" and isAll follows.
                                    btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20037", "TianJiaHaoYou", AllSelect);
                                    isAll = false;
                                }
                                allListCard.Add(gameobject.GetComponent<CardTemplateControl>());
                            }
                        }
                        // With no materials chosen, the first card in the grid is enlarged and
                        // shown as a default preview.
                        if (BasicCardTemplate == null && QiangHuaTemplate.SelectedNumIDList.Count == 0 && ListParent.GetComponentsInChildren<CardTemplateControl>().Length > 0)
                        {
                            BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
                            BasicCardTemplate.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                            SetPet(BasicCardTemplate.CardId);
                        }
                        indexPlus += 3;
                        ListParent.GetComponent<UIGrid>().Reposition();
                        // Same completion step as the single-mode branch.
                        if (indexPlus >= InitPet.Count)
                        {
                            if(allListCard.Count == 0)
                            {
                                if(ShowSingle!=null)
                                {
                                    DestroyImmediate(ShowSingle);
                                }
                                return;

                            }
                            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                            InitAllRoleSw = false;
                            indexPlus = 0;
                            TimeTipCount = 0;
                        }

                    }
                }
    }
}
