/*
 * Two pairs of window and panel list the player's pets as cards in a scrolling grid and let the
 * user choose from them. SelectJiNengPanel keeps a single choice in JiNengWnd.MySKillRoleID and
 * can narrow the list to pets with m_iBattledLocation above zero. SelectLianHuaPanel keeps up to
 * six choices for one of three tabs and writes them back to LianHuaWnd on confirm. In both panels
 * SelectRole only queues a list, and Update then adds cards three at a time while a preview object
 * shows the focused pet. Each BaseWnd subclass finds its panel when opened and calls init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
// 选择宠物放进技能
public class SelectJiNengPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; SelectJiNengWnd also fills it from its children
    /// when it is null.
    /// </summary>
    public static SelectJiNengPanel Instance;  //唯一实例
    public GameObject goBackButton;
    public GameObject YesButton;
    /// <summary>
    /// Card prefab loaded in init; Update instantiates one copy per pet under ListParent.
    /// </summary>
    GameObject prefabRole;              //先出现prefab
    public GameObject ListParent;        //添加的父亲
    /// <summary>
    /// Card currently marked as chosen (state 1, scale 1.1); reset when another card is chosen.
    /// </summary>
    CardTemplateControl SingleCardTemplate;      //选中单位
    /// <summary>
    /// First card, enlarged and previewed when nothing is chosen yet; it never becomes the choice
    /// itself.
    /// </summary>
    CardTemplateControl BasicCardTemplate;      //默认单位

    public GameObject sortRace;     //种族排序
    public GameObject sortRank;     //星级排序
    public GameObject sortOther;   //其他排序
    /// <summary>
    /// Preview instance created lazily by SetPet from ShowSinglePrefab.
    /// </summary>
    private GameObject ShowSingle;
    private GameObject ShowSinglePrefab;

    /// <summary>
    /// Pets whose DBData.Skill3ID is neither empty nor "0", collected in init; the source for every
    /// rebuild of the list.
    /// </summary>
    private List<Pet> allPet = new List<Pet>();   //包含所有人生的人

    /// <summary>
    /// Static, so it outlives the panel; CloseThisWnd copies it into JiNengWnd.MySKillRoleID and
    /// OnDestroy resets it to 0.
    /// </summary>
    public static ulong TempID = 0;       //暂时性的拖动
    public Transform DisappearObj;        //消失的对象
    public GameObject AlreadyInBattleButton;

    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();        //包含所有GameObject
    private bool isAlreadyBattle = false;
    /// <summary>
    /// Queue of pets that Update turns into cards; SelectRole replaces its contents.
    /// </summary>
    List<Pet> InitPet = new List<Pet>();    //一开始拥有的人生
    /// <summary>
    /// While true, Update keeps adding cards from InitPet.
    /// </summary>
    bool InitSingleRoleSw = false;
    /// <summary>
    /// Seconds accumulated since the current queue began; not reset between batches.
    /// </summary>
    float TimeTipCount = 0;
    /// <summary>
    /// Index of the next pet in InitPet to turn into a card; grows by 3 per batch.
    /// </summary>
    int indexPlus = 0;
    ButtonGroup btnSet;
    /// <summary>
    /// Suffix for card object names; never reset, so names keep counting up across rebuilds.
    /// </summary>
    int Col = 0;

    void Awake()
    {
        // Set first so other windows can reach this panel as soon as it wakes.
        Instance = this;
        if (null == btnSet)
        {
            // The button group is created as a sibling under this panel's parent rather than as a
            // child.
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        // Slot 0 confirms, slot 1 toggles the in-battle filter, slot 4 goes back; the string
        // arguments are keys passed to ButtonGroup as they are.
        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", new UIEventListener.VoidDelegate(YesThisWnd), 24f, 1f);
        btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", new UIEventListener.VoidDelegate(sortAlready), 24f, 1f);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate(CloseThisWnd), 24f, 1f);
    }

    public void init()
    {
        if (UIGetPet.Instance)
        {
            // Removes this panel's Preview handler from UIGetPet's event before the local preview
            // object subscribes its own.
            UIGetPet.Instance.OnClickPreview -= Preview;
        }
        ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;

        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        UIEventListener.Get(goBackButton).onClick = CloseThisWnd;
        UIEventListener.Get(YesButton).onClick = YesThisWnd;
        UIEventListener.Get(sortRace).onClick = sortRaceOpen;
        UIEventListener.Get(sortRank).onClick = sortRankOpen;
        UIEventListener.Get(sortOther).onClick = sortOtherOpen;

        // Only pets with a Skill3ID other than empty or "0" can be listed here.
        foreach (KeyValuePair<ulong, Pet> single in CardData.Instance().GetCardDic())
        {
            if (single.Value.DBData.Skill3ID != string.Empty && single.Value.DBData.Skill3ID != "0")
                allPet.Add(single.Value);
        }

        // Sets the sort labels and queues the first list of cards.
        SortInit();
    }

    //种族排序打开
    void sortRaceOpen(GameObject go)
    {
        // If SortWnd is already open it is only re-initialised with the race index 0, so a second
        // copy is never opened.
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            // The window name tells SortWnd which window asked for the sort.
            SortWnd.mInstance.sortWndInit(0, "SelectJiNengWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(0, "SelectJiNengWnd");
    }

    //星级排序打开
    void sortRankOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            // Same as sortRaceOpen, with index 1 for star rank.
            SortWnd.mInstance.sortWndInit(1, "SelectJiNengWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(1, "SelectJiNengWnd");
    }

    //其他排序打开
    void sortOtherOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            // Same as sortRaceOpen, with index 2 for the other sort order.
            SortWnd.mInstance.sortWndInit(2, "SelectJiNengWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(2, "SelectJiNengWnd");
    }

    void sortAlready(GameObject go)
    {
        // Each press flips the filter; slot 1 gets a different label key for each state and keeps
        // this same callback.
        isAlreadyBattle = !isAlreadyBattle;
        if (isAlreadyBattle)
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20431", "KaPaiTuJian", new UIEventListener.VoidDelegate(sortAlready), 24f, 1f);
            if (allPet.Count == 0)
                return;
            // With the filter on, only pets whose m_iBattledLocation is greater than zero go into
            // the list; this can be empty even when allPet is not.
            List<Pet> battlePets = new List<Pet>();
            foreach (Pet single in allPet)
            {
                if (single.m_iBattledLocation > 0)
                    battlePets.Add(single);
            }
            SelectRole(sortText.totleSort(battlePets));
        }
        else
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", new UIEventListener.VoidDelegate(sortAlready), 24f, 1f);
            if (allPet.Count == 0)
                return;
            // Filter off: the whole allPet list, sorted by sortText.
            SelectRole(sortText.totleSort(allPet));
        }
    }

    //关闭WND
    void CloseThisWnd(GameObject go)
    {
        // Back commits TempID as the choice, so a pick made with SelectSingle in this session is
        // replaced by TempID.
        JiNengWnd.MySKillRoleID = TempID;
        OnCloseGo();
        // A non-zero choice reopens JiNengWnd after closing this window; with 0 the window just
        // closes.
        if (JiNengWnd.MySKillRoleID != 0)           //要先放好技能设定
        {
            GameApp.GetUIManager().CloseWnd("SelectJiNengWnd");
            GameApp.GetUIManager().OpenWnd("JiNengWnd", true, true, eUILayer.MaxLayer);
        }
        else GameApp.GetUIManager().CloseWnd("SelectJiNengWnd");
    }

    //关闭时Go相关设定
    private void OnCloseGo()
    {
    }

    void OnDestroy()
    {
        // Static state is reset so a panel opened later starts with no temporary choice.
        Instance = null;
        TempID = 0;
        allPet.Clear();
        if (ShowSingle != null)
        {
            // The preview is destroyed at once; the prefab and card references are only dropped.
            DestroyImmediate(ShowSingle);
            ShowSingle = null;
        }
        if (ShowSinglePrefab != null)
        {
            ShowSinglePrefab = null;
        }
        prefabRole = null;
        SingleCardTemplate = null;
        BasicCardTemplate = null;
    }

    //关闭WND
    void YesThisWnd(GameObject go)
    {
        OnCloseGo();
        if (JiNengWnd.MySKillRoleID != 0)           //要先放好技能设定
        {
            GameApp.GetUIManager().CloseWnd("SelectJiNengWnd");
            GameApp.GetUIManager().OpenWnd("JiNengWnd", true, true, eUILayer.MaxLayer);
        }
        else GameApp.GetUIManager().CloseWnd("SelectJiNengWnd");
    }
    //选择角色初始化
    public void SelectRole(List<Pet> tempInt)
    {
        // Old cards are destroyed immediately so the new batch is not mixed with them in the grid.
        if (allListCard.Count > 0)
        {
            foreach (CardTemplateControl single in allListCard)
                DestroyImmediate(single.gameObject);
            allListCard.Clear();
        }

        // The preview shows the current choice before its card has been rebuilt.
        if (JiNengWnd.MySKillRoleID != 0)
        {
            SetPet(JiNengWnd.MySKillRoleID);
        }
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);

        InitPet.Clear();
        // Copies the list, so later changes to the caller's list do not affect the queued cards.
        InitPet.AddRange(tempInt);
        // Starts the staged build; Update adds the cards over the following frames.
        InitSingleRoleSw = true;
        indexPlus = 0;
        TimeTipCount = 0;
    }

    #region 预览

    void Preview(ulong ID)
    {
        // The window name is passed so PreviewWnd knows which window opened it.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        PreviewWnd.mInstance.InitWndStr("", "", "SelectJiNengWnd");
    }
    #endregion

    /// <summary>
    /// 点击宠物图标选择角色
    /// </summary>
    /// <param name="go"></param>
    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");

        // Shrinks the default card back to normal size once the user clicks any card.
        if (BasicCardTemplate != null)
        {
            BasicCardTemplate.TempBigger(1.0f);
        }

        // Clicking the card that is already chosen clears the choice to 0 and unmarks that card.
        if (JiNengWnd.MySKillRoleID == go.GetComponent<CardTemplateControl>().CardId)     //点击自己意味着不选择
        {
            JiNengWnd.MySKillRoleID = 0;
            go.GetComponent<CardTemplateControl>().setState(0);
        }
        else
        {
            // The previous choice is unmarked and shrunk before the new one is marked.
            if (SingleCardTemplate != null)
            {
                SingleCardTemplate.setState(0);
                SingleCardTemplate.TempBigger(1.0f);
            }

            JiNengWnd.MySKillRoleID = go.GetComponent<CardTemplateControl>().CardId;

            SingleCardTemplate = go.GetComponent<CardTemplateControl>();
            SingleCardTemplate.setState(1);
            SingleCardTemplate.TempBigger(1.1f);
        }
        // The preview follows SingleCardTemplate, which still holds the last card marked as chosen
        // after a deselect.
        SetPet(SingleCardTemplate.CardId);
    }

    public void SortInit()
    {
        // Labels show the current sortText indices, so they match the order totleSort will use.
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];

        //排序
        if (allPet.Count > 0)
        {
            if (isAlreadyBattle)
            {
                if (allPet.Count == 0)
                    return;
                List<Pet> battlePets = new List<Pet>();
                foreach (Pet single in allPet)
                {
                    if (single.m_iBattledLocation > 0)
                        battlePets.Add(single);
                }
                SelectRole(sortText.totleSort(battlePets));
            }
            else SelectRole(sortText.totleSort(allPet));
        }
    }

    //选中同时设定单个模型
    private void SetPet(ulong PetID)
    {
        // The preview is created once; later calls only load the new pet into it.
        if (ShowSingle == null)
        {
            ShowSingle = NGUITools.AddChild(gameObject, ShowSinglePrefab);
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID);
            // Fixed local position inside this panel.
            ShowSingle.transform.localPosition = new Vector3(-375, -276, 0);
            // Subscribed only when the preview is created, so Preview is attached once per preview
            // instance.
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID);
    }

    void Update()
    {
        if (InitSingleRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            // Batch n (indexPlus = 3n) waits until the total time passes 0.03n seconds. With 10
            // pets, batches start after 0, 0.03, 0.06 and 0.09 s; the last adds only index 9, and
            // indexPlus reaches 12, which ends the build.
            if (TimeTipCount > indexPlus * 0.01)
            {
                for (int i = 0; i < 3; i++)
                {
                    // The last batch can be short when the count is not a multiple of 3.
                    if (indexPlus + i >= InitPet.Count)
                        break;
                    GameObject cardObj = NGUITools.AddChild(ListParent, prefabRole);
                    cardObj.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, InitPet[indexPlus + i]);
                    cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f);
                    UIEventListener.Get(cardObj).onClick = SelectSingle;
                    cardObj.name = "CardTempalte" + Col.ToString();
                    ++Col;

                    // State 2 marks pets for which isInGroupData is true.
                    if (InitPet[indexPlus + i].isInGroupData())
                    {
                        cardObj.GetComponent<CardTemplateControl>().setState(2);
                    }
                    //讲上次的角色显示出来
                    if (JiNengWnd.MySKillRoleID == InitPet[indexPlus + i].m_NetObjectID)
                    {
                        SingleCardTemplate = cardObj.GetComponent<CardTemplateControl>();
                        SingleCardTemplate.setState(1);
                        SingleCardTemplate.TempBigger(1.1f);
                        SetPet(SingleCardTemplate.CardId);
                    }
                    allListCard.Add(cardObj.GetComponent<CardTemplateControl>());
                }
                indexPlus += 3;
                // The grid is laid out again after each batch so new cards take their places.
                ListParent.GetComponent<UIGrid>().Reposition();
                // With no choice, the first card in the grid is enlarged through localScale and
                // previewed; MySKillRoleID stays 0.
                if (BasicCardTemplate == null && JiNengWnd.MySKillRoleID == 0 && ListParent.GetComponentsInChildren<CardTemplateControl>().Length > 0)
                {
                    BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
                    BasicCardTemplate.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                    SetPet(BasicCardTemplate.CardId);
                }
                if (indexPlus >= InitPet.Count)         //出现完毕
                {
                    // With an empty list the preview is removed. The method returns before the
                    // switch is cleared, so later frames come back to this branch.
                    if (allListCard.Count == 0)
                    {
                        if (ShowSingle != null)
                        {
                            DestroyImmediate(ShowSingle);                            //是空则销毁
                            ShowSingle = null;
                        }

                        return;
                    }
                    // Once every card exists, the scroll panel is pulled back inside its bounds
                    // and the staged build stops.
                    ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    InitSingleRoleSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0;
                }
            }
        }
    }
}


public class SelectJiNengWnd : BaseWnd
{
    protected override void OnOpen()
    {
        // The centre anchor uses the UI manager's camera so the panel is placed relative to the UI
        // view.
        Transform center = WndRootGameobject.transform.Find("Anchor-Center");
        center.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        SelectJiNengInit();
    }
    void SelectJiNengInit()
    {
        // Falls back to a search of the window's children when the panel has not set Instance
        // itself.
        if (!SelectJiNengPanel.Instance)
        {
            SelectJiNengPanel.Instance = this.WndRootGameobject.GetComponentInChildren<SelectJiNengPanel>();
        }
        SelectJiNengPanel.Instance.init();
    }

    /// <summary>
    /// Rebuilds the list with the current sort settings each time this runs.
    /// </summary>
    public override void UpdateOnce()
    {   
        if (!SelectJiNengPanel.Instance )
        {
			SelectJiNengPanel.Instance = this.WndRootGameobject.GetComponentInChildren<SelectJiNengPanel>();
			
		}
		SelectJiNengPanel.Instance.SortInit();
    }
}

public class SelectLianHuaPanel : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy; SelectLianHuaWnd fills it from its children when it is null.
    /// </summary>
    public static SelectLianHuaPanel Instance;  //唯一实例
    GameObject prefabRole;              //先出现prefab
    public GameObject ListParent;        //添加的父亲
    CardTemplateControl SingleCardTemplate;      //选中单位


    /// <summary>
    /// Tab buttons for the three pet groups; sortInit highlights the active one through its sprite
    /// name.
    /// </summary>
    public GameObject sortRank4;
    public GameObject sortRank5;     //星级排序
    public GameObject sortRank5flash;   //其他排序
    private GameObject ShowSingle;
    private GameObject ShowSinglePrefab;

    public Transform DisappearObj;        //消失的对象
    bool InitSingleRoleSw = false;
    float TimeTipCount = 0;
    int indexPlus = 0;
    /// <summary>
    /// Active tab: 0 none yet, 1 rank 4, 2 rank 5, 3 flash rank 5; it is also written to
    /// LianHuaWnd.SendTye on confirm.
    /// </summary>
    uint allReadySelectType = 0;      //显示的人

    /// <summary>
    /// Shows the selection count as "[n/6]".
    /// </summary>
    public UILabel NumText;

    private List<Pet> allPet = new List<Pet>();   //包含所有人生的人
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();        //包含所有GameObject
    private List<Pet> InitPet = new List<Pet>();    //一开始拥有的人生


    /// <summary>
    /// NetObjectIDs of the chosen pets, at most 6 and without duplicates; it survives tab changes,
    /// which is why switching tabs is refused while it is not empty.
    /// </summary>
    private List<ulong> AllReadySelectRole = new List<ulong>();     //已经选中的PET

    ButtonGroup btnSet;

    void Awake()
    {
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        // Slot 0 confirms and writes back; slot 4 closes without writing back.
        btnSet.SetButton(0,ButtonGroup.ButtonColor.eBC_RED,"59","QueDing",new UIEventListener.VoidDelegate(YesThisWnd), 24f, 1f);
        btnSet.SetButton(4,ButtonGroup.ButtonColor.eBC_GRAY,"8","FanHui",new UIEventListener.VoidDelegate(CloseThisWnd), 24f, 1f);
    }

    public void init()
    {
        if (UIGetPet.Instance)
        {
            UIGetPet.Instance.OnClickPreview -= Preview;
        }
        ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;

        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        UIEventListener.Get(sortRank4).onClick = sortRank4Open;
        UIEventListener.Get(sortRank5).onClick = sortRank5Open;
        UIEventListener.Get(sortRank5flash).onClick = sortRank5FlashOpen;

        LianHuaWnd lianHuaWnd = GameApp.GetUIManager().GetWnd("LianHuaWnd") as LianHuaWnd;
        // Choices from the previous visit are loaded before a tab opens, so Update marks their
        // cards as chosen again.
        AllReadySelectRole.AddRange(lianHuaWnd.sendUlong);        //拥有之前的记录
        // SendTye 0 and 1 both open the first tab. allReadySelectType is still 0 here, so the tab
        // opens even when earlier choices exist.
        if (lianHuaWnd.SendTye == 1||lianHuaWnd.SendTye==0)
            sortRank4Open(gameObject);
        if (lianHuaWnd.SendTye == 2)
            sortRank5Open(gameObject);
        if (lianHuaWnd.SendTye == 3)
            sortRank5FlashOpen(gameObject);
    }

    /// <summary>
    /// 排序初始化
    /// </summary>
    void sortInit()
    {
        if (allReadySelectType == 1)
        {
            // Exactly one tab gets the highlighted sprite, matching allReadySelectType.
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "yeqiandianliang";
            sortRank5.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
            sortRank5flash.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
        }
        if (allReadySelectType == 2)
        {
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
            sortRank5.GetComponentInChildren<UISprite>().spriteName = "yeqiandianliang";
            sortRank5flash.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
        }
        if (allReadySelectType == 3)
        {
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
            sortRank5.GetComponentInChildren<UISprite>().spriteName = "yeqianweidianliang";
            sortRank5flash.GetComponentInChildren<UISprite>().spriteName = "yeqiandianliang";
        }
        // Cards of the previous tab are destroyed before the new list is queued.
        if (allListCard.Count > 0)
        {
            foreach (CardTemplateControl single in allListCard)
            {
                DestroyImmediate(single.gameObject);
            }
            allListCard.Clear();
        }

        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
    }

    void sortRank4Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        // Pressing the active tab again does nothing.
        if (allReadySelectType == 1)
            return;
        // Once a tab is set, a non-empty selection blocks switching tabs: a notice pops up and the
        // tab stays.
        if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29257", true);
            return;
        }
        allReadySelectType = 1;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;

        // Rebuilds the pool from all cards: skips pets with no DBData and keeps those of rank 4
        // (type 1 + 3), level 1, not in group data and with ReactantType 1.
        allPet.Clear();
        foreach (KeyValuePair<ulong, Pet> single in CardData.Instance().GetCardDic())
        {
            if (single.Value.DBData == null)
                continue;
            if (single.Value.DBData.Rank == allReadySelectType + 3 && single.Value.Level == 1&&!single.Value.isInGroupData()&& single.Value.DBData.ReactantType == 1)
                allPet.Add(single.Value);
        }
        sortInit();
        if (allPet.Count > 0)
        {                                   //结果的ID从小到大
            // Orders the pets by DBData.ID ascending, so each tab always lists them the same way.
            allPet.Sort((small, big) => (small.DBData.ID - big.DBData.ID));
            SelectRole(allPet);
        }
    }

    void sortRank5Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        if (allReadySelectType == 2)
            return;
        if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29257", true);
            return;
        }
        allReadySelectType = 2;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;

        allPet.Clear();
        foreach (KeyValuePair<ulong, Pet> single in CardData.Instance().GetCardDic())
        {
            if (single.Value.DBData == null)
                continue;
            // Type 2 gives rank 5 (2 + 3) and ReactantType 2.
            if (single.Value.DBData.Rank == allReadySelectType + 3 && single.Value.Level == 1 && !single.Value.isInGroupData() && single.Value.DBData.ReactantType == 2)
                allPet.Add(single.Value);
        }
        sortInit();
        if (allPet.Count > 0)
        {                                   //结果的ID从小到大
            allPet.Sort((small, big) => (small.DBData.ID - big.DBData.ID));
            SelectRole(allPet);
        }
    }
    void sortRank5FlashOpen(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        if (allReadySelectType == 3)
            return;
        if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29257", true);
            return;
        }
        allReadySelectType = 3;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;

        allPet.Clear();
        foreach (KeyValuePair<ulong, Pet> single in CardData.Instance().GetCardDic())
        {
            if (single.Value.DBData == null)
                continue;
            // Here the offset is 2, so type 3 also gives rank 5, but only pets with CardFlash 1
            // and ReactantType 3 qualify.
            if (single.Value.DBData.Rank == allReadySelectType + 2 && single.Value.Level == 1 && !single.Value.isInGroupData() && single.Value.DBData.CardFlash == 1 && single.Value.DBData.ReactantType == 3)
                allPet.Add(single.Value);
        }
        sortInit();
        if (allPet.Count > 0)
        {                                   //结果的ID从小到大
            allPet.Sort((small, big) => (small.DBData.ID - big.DBData.ID));
            SelectRole(allPet);
        }
    }

    //关闭WND
    void CloseThisWnd(GameObject go)
    {
        // Back drops the choices of this visit without writing them to LianHuaWnd, which keeps its
        // earlier sendUlong and SendTye.
        allReadySelectType = 0;
        AllReadySelectRole.Clear();

        GameApp.GetUIManager().CloseWnd("RenWuWnd");
        GameApp.GetUIManager().CloseWnd("SelectLianHuaWnd");
        GameApp.GetUIManager().OpenWnd("LianHuaWnd", true, true, eUILayer.MaxLayer);
    }

    //关闭WND
    void YesThisWnd(GameObject go)
    {
        LianHuaWnd lianHuaWnd = GameApp.GetUIManager().GetWnd("LianHuaWnd") as LianHuaWnd;
        // Confirm replaces LianHuaWnd's list and type with this panel's current choice, then
        // closes RenWuWnd and this window and reopens LianHuaWnd.
        lianHuaWnd.sendUlong.Clear();
        lianHuaWnd.sendUlong.AddRange(AllReadySelectRole);

        lianHuaWnd.SendTye = allReadySelectType;
        GameApp.GetUIManager().CloseWnd("RenWuWnd");
        GameApp.GetUIManager().CloseWnd("SelectLianHuaWnd");
        GameApp.GetUIManager().OpenWnd("LianHuaWnd", true, true, eUILayer.MaxLayer);
    }

    void OnDestroy()
    {
        // Resets the selection state and drops references when the panel goes away.
        Instance = null;
        allPet.Clear();
        AllReadySelectRole.Clear();
        allReadySelectType = 0;
        if (btnSet)
        {
            btnSet = null;
        }
        if (ShowSingle != null)
        {
            ShowSingle = null;
        }
        prefabRole = null;
        SingleCardTemplate = null;
        foreach (CardTemplateControl single in allListCard)
        {
            if (single != null)
                DestroyImmediate(single);
        }
        allListCard.Clear();
    }

    //选择角色初始化
    public void SelectRole(List<Pet> tempInt)
    {
        InitPet.Clear();
        InitPet.AddRange(tempInt);
        InitSingleRoleSw = true;
        indexPlus = 0;
        TimeTipCount = 0;
        // The count is shown as soon as a list is queued, before its cards appear.
        NumText.text = "[" + AllReadySelectRole.Count + "/6]";
    }


    #region 预览

    void Preview(ulong ID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        // The window name is passed so PreviewWnd knows which window opened it.
        PreviewWnd.mInstance.InitWndStr("", "", "SelectLianHuaWnd");
    }
    #endregion
    //selct
    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        // Clicking a card that is already chosen removes it from the selection.
        if (AllReadySelectRole.Contains(go.GetComponent<CardTemplateControl>().CardId))        //重复的卡取消
        {
            AllReadySelectRole.Remove(go.GetComponent<CardTemplateControl>().CardId);
            go.GetComponent<CardTemplateControl>().setState(0);
        }
        else
        {
            // A seventh pick is refused with a notice; the card still gets the focus below.
            if (AllReadySelectRole.Count >= 6)              //超过6个之外都不可操作
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29258", true);
            }
            else
            {
                AllReadySelectRole.Add(go.GetComponent<CardTemplateControl>().CardId);
                go.GetComponent<CardTemplateControl>().setState(1);
            }
        }

        // Whatever the outcome, the clicked card becomes the focused one: the previous focus
        // shrinks to 1.0 and the new one grows to 1.1.
        if (SingleCardTemplate != null)
        {
            SingleCardTemplate.TempBigger(1.0f);
            SingleCardTemplate = go.GetComponent<CardTemplateControl>();
            SingleCardTemplate.TempBigger(1.1f);
        }
        else
        {
            SingleCardTemplate = go.GetComponent<CardTemplateControl>();
            SingleCardTemplate.TempBigger(1.1f);
        }
        NumText.text = "[" + AllReadySelectRole.Count + "/6]";
        // The preview follows the clicked card even when it could not be added.
        SetPet(SingleCardTemplate.CardId);
    }

    //选中同时设定单个模型
    private void SetPet(ulong PetID)
    {
        if (ShowSingle == null)
        {
            // Created once; later calls only load another pet into the same preview.
            ShowSingle = NGUITools.AddChild(gameObject, ShowSinglePrefab);
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID);
            ShowSingle.transform.localPosition = new Vector3(-375, -276, 0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID);
    }

    void Update()
    {
        if (InitSingleRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            if (TimeTipCount > indexPlus * 0.01)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (indexPlus + i >= InitPet.Count)
                        break;
                    GameObject cardObj = NGUITools.AddChild(ListParent, prefabRole);
                    cardObj.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, InitPet[indexPlus + i]);
                    cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f);
                    UIEventListener.Get(cardObj).onClick = SelectSingle;
                    //讲上次的角色显示出来
                    if (AllReadySelectRole.Contains(InitPet[indexPlus + i].m_NetObjectID))
                    {
                        cardObj.GetComponent<CardTemplateControl>().setState(1);
                    }
                    allListCard.Add(cardObj.GetComponent<CardTemplateControl>());
                }
                indexPlus += 3;
                ListParent.GetComponent<UIGrid>().Reposition();
                // A destroyed card compares equal to null in Unity, so after a tab change the
                // first new card takes the focus and the preview.
                if (SingleCardTemplate == null && ListParent.GetComponentsInChildren<CardTemplateControl>().Length > 0)
                {
                    SingleCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
                    SingleCardTemplate.TempBigger(1.1f);
                    SetPet(SingleCardTemplate.CardId);
                }
                if (indexPlus >= InitPet.Count)         //出现完毕
                {
                    // No card for this tab: the preview object is destroyed and the switch stays
                    // on, so later frames return here.
                    if (allListCard.Count == 0)
                    {
                        if (ShowSingle != null)
                        {
                            DestroyImmediate(ShowSingle);                           //是空则销毁
                        }

                        return;
                    }
                    // Once every card exists, the scroll panel is pulled back inside its bounds
                    // and the staged build stops.
                    ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    InitSingleRoleSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0;
                }
            }
        }
    }
}

public class SelectLianHuaWnd : BaseWnd
{
    protected override void OnOpen()
    {
        // The centre anchor uses the UI manager's camera so the panel is placed relative to the UI
        // view.
        Transform center = WndRootGameobject.transform.Find("Anchor-Center");
        center.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        SelectLianHuaInit();
    }
    void SelectLianHuaInit()
    {
        // Falls back to a search of the window's children when Instance is null; init then loads
        // the earlier choices and opens the matching tab.
        if (!SelectLianHuaPanel.Instance)
        {
            SelectLianHuaPanel.Instance = this.WndRootGameobject.GetComponentInChildren<SelectLianHuaPanel>();
        }
        SelectLianHuaPanel.Instance.init();
    }
}
