/*
 * Builds a scrolling list of the player's cards that have a second skill, lets the player pick
 * one, and shows the pick in a detail view. init gathers those cards into allPet, and SortInit
 * applies the current filter labels before calling SelectRole. SelectRole clears the old list,
 * orders the pets into InitPet and arms Update. Update then instantiates three cards per step,
 * paced by elapsed time, until every pet has a card. The chosen card's ID lives in the static
 * TuPoPanel.ToPoRoleID, which clicks, list building and the closing buttons read or write.
 * Instance is a static handle set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectTuPoPanel : MonoBehaviour
{
    /// <summary>
    /// SelectTuPoWnd fills this from the window's children when it is still empty.
    /// </summary>
    public static SelectTuPoPanel Instance;
    private GameObject prefabRole;
    public GameObject ListParent;
    private CardTemplateControl SingleCardTemplate;
    //默认第一个卡牌
    private CardTemplateControl BasicCardTemplate;
    public GameObject sortRace;
    public GameObject sortRank;
    public GameObject sortOther;
    //所有拥有的牌
    private List<Pet> allPet = new List<Pet>();
    //创建出来的所有牌
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();
    private GameObject ShowSingle;
    private GameObject ShowSinglePrefab;
    /// <summary>
    /// CloseThisWnd writes this back into TuPoPanel.ToPoRoleID; OnDestroy resets it to 0.
    /// </summary>
    public static ulong TempID;
    public Transform DisappearObj;
    public GameObject AlreadyInBattleButton;
    //玩家已经处于出战状态的卡牌开关设置
    private bool isAlreadyBattle;
    /// <summary>
    /// Set by SelectRole to start batched card creation in Update; cleared once every pet in
    /// InitPet has a card.
    /// </summary>
    private bool InitSingleRoleSw;
    /// <summary>
    /// Seconds since batching started; Update compares it with indexPlus * 0.01.
    /// </summary>
    private float TimeTipCount;
    /// <summary>
    /// Index of the next pet in InitPet to create; advances by 3 per batch.
    /// </summary>
    private int indexPlus;
    private ButtonGroup btnSet;
    /// <summary>
    /// Pets in display order for the current list, rebuilt by each SelectRole call.
    /// </summary>
    List<Pet> InitPet = new List<Pet>();
    void Awake()
    {
        Instance = this;

        // The button group is created once, under this panel's parent, and cannot be dragged.
        if(null == btnSet)
        {
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        //按钮设置
        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", YesThisWnd, 24f);
        // Button 1 toggles between the battled-only list and the full list through sortAlready.
        btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", sortAlready, 24f);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThisWnd, 24f);
    }

    public void init()
    {
        //窗口初始化
        if (UIGetPet.Instance)
        {
            // Preview is detached from UIGetPet's event; SetPet subscribes it to the detail view's
            // event instead.
            UIGetPet.Instance.OnClickPreview -= Preview;
        }
        ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        UIEventListener.Get(sortRace).onClick = sortRaceOpen;
        UIEventListener.Get(sortRank).onClick = sortRankOpen;
        UIEventListener.Get(sortOther).onClick = sortOtherOpen;

        // Only cards with loaded DBData and a Skill2ID other than "0" or empty enter allPet.
        foreach (var item in CardData.Instance().GetCardDic())
        {
            if(null != item.Value.DBData && item.Value.DBData.Skill2ID != "0" && item.Value.DBData.Skill2ID != string.Empty)
            {
                allPet.Add(item.Value);  
            } 
        }
        SortInit();
    }
    /// <summary>
    /// Each filter button opens SortWnd if it is closed, then initialises it with the button's own
    /// index, 0, 1 or 2, and this window's name.
    /// </summary>
    void sortRaceOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(0,"SelectTuPoWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(0, "SelectTuPoWnd");
        }
    }
    void sortRankOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(1,"SelectTuPoWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(1, "SelectTuPoWnd");
        }
    }
    void sortOtherOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(2,"SelectTuPoWnd");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
            SortWnd.mInstance.sortWndInit(2, "SelectTuPoWnd");
        }
    }

    //玩家处于场上的卡牌排序(也可以用于排除玩家已经处于出场状态的卡牌)
    void sortAlready(GameObject go)
    {
        // Each press flips between pets with m_iBattledLocation above 0 and all pets and relabels
        // button 1; with no pets only the label changes.
        isAlreadyBattle = !isAlreadyBattle;
        if (isAlreadyBattle)
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20431", "KaPaiTuJian", sortAlready, 24f);
            if (allPet.Count == 0)
            {
                return;
            }
            List<Pet> battledPets = new List<Pet>();
            foreach (Pet single in allPet)
            {
                if (single.m_iBattledLocation > 0)
                {
                    battledPets.Add(single);
                }
            }
            SelectRole(sortText.totleSort(battledPets));
        }
        else
        {
            btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "20430", "JingJi", sortAlready, 24f);
            if (allPet.Count == 0)
            {
                return;
            }
            SelectRole(sortText.totleSort(allPet));
        }
    }
    void CloseThisWnd(GameObject go)
    {
        // Restores whatever TempID holds as the selection before going back, while YesThisWnd
        // keeps the current selection.
        TuPoPanel.ToPoRoleID = TempID;
        GameApp.GetUIManager().CloseWnd("SelectTuPoWnd");
        GameApp.GetUIManager().OpenWnd("TuPoWnd", false, true, eUILayer.MaxLayer);
        GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(true);
    }
    void YesThisWnd(GameObject go)
    {
        GameApp.GetUIManager().CloseWnd("SelectTuPoWnd");
        GameApp.GetUIManager().OpenWnd("TuPoWnd", false, true, eUILayer.MaxLayer);
        GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(true);
    }

    void OnDestroy()
    {
        // Clearing the static handle and TempID stops later code from reaching this destroyed
        // panel or its old selection.
        Instance = null;
        allPet.Clear();
        TempID = 0;
        if (btnSet)
        {
            btnSet = null;
        }
        if (ShowSingle != null)
            ShowSingle = null;
        prefabRole = null;
        SingleCardTemplate = null;
        BasicCardTemplate = null;
        // Destroys each created card component still alive, then empties the list.
        foreach (CardTemplateControl single in allListCard)
        {
            if (single != null)
            {
                DestroyImmediate(single);
            }
        }
        allListCard.Clear();
    }
    //生产所有队员信息列表
    public void SelectRole(List<Pet> sortedPets)
    {
        // Old cards are destroyed immediately so the grid repositions over the new set only.
        if (allListCard.Count > 0)
        {
            foreach (CardTemplateControl oldCard in allListCard)
            {
                DestroyImmediate(oldCard.gameObject);
            }
            allListCard.Clear();
        }
        // A card selected earlier is shown in the detail view before the new list is built.
        if (TuPoPanel.ToPoRoleID != 0)
        {
            SetPet(TuPoPanel.ToPoRoleID);

        }     
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);

        //找到队长
        int petIndex = -1;
        // Linear search that stops at the first pet whose DBData.ID is 100407.
        for (int i = 0; i < sortedPets.Count; i++)
        {
            if (sortedPets[i].DBData.ID == 100407)
            {
                petIndex = i;
                break;
            }
        }

        InitPet.Clear();

        // That pet is removed from the list passed in and put first only when Race and Rank are 0
        // and Other is 2 or 0; the two conditions exclude each other, so it moves at most once.
        if(petIndex!=-1&&sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 2)
        {
            InitPet.Add(sortedPets[petIndex]);
            sortedPets.RemoveAt(petIndex);
        }

        if (petIndex != -1 && sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 0)
        {
            InitPet.Add(sortedPets[petIndex]);
            sortedPets.RemoveAt(petIndex);
        }
        
        // The rest follow in sorted order; for example, sorted [A, X, B] with X matching becomes
        // [X, A, B].
        InitPet.AddRange(sortedPets);
        // Resetting the counters restarts Update's batched creation from the first pet.
        InitSingleRoleSw = true;
        indexPlus = 0;
        TimeTipCount = 0;
    }
    void Preview(ulong ID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "SelectTuPoWnd");
    }

    //按照卡牌选中
    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4");
        // The default first card returns to normal size whenever any card is clicked.
        if (BasicCardTemplate != null)
        {
            BasicCardTemplate.TempBigger(1f);
        }
        // Clicking the selected card again clears the selection; clicking another card unmarks and
        // shrinks the previous one and marks and enlarges the new one.
        if (TuPoPanel.ToPoRoleID == go.GetComponent<CardTemplateControl>().CardId)
        {
            TuPoPanel.ToPoRoleID = 0;
            go.GetComponent<CardTemplateControl>().setState(0);
        }
        else
        {
            if (SingleCardTemplate != null)
            {
                SingleCardTemplate.setState(0);
                SingleCardTemplate.TempBigger(1f);
            }
            TuPoPanel.ToPoRoleID = go.GetComponent<CardTemplateControl>().CardId;
            SingleCardTemplate = go.GetComponent<CardTemplateControl>();
            SingleCardTemplate.setState(1);
            SingleCardTemplate.TempBigger(1.1f);
        }
        // Shows SingleCardTemplate, which the deselect branch leaves unchanged.
        SetPet(SingleCardTemplate.CardId);
    }

    //筛选文字初始化
    public void SortInit()
    {
        // Labels are looked up by the current filter indexes, so each index must lie within its
        // string array.
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];
        // With allPet empty nothing is rebuilt and any earlier list stays.
        if (allPet.Count > 0)
        {
            // Reapplies the same battled filter as sortAlready, so a refresh keeps that mode.
            if (isAlreadyBattle)
            {
                if (allPet.Count == 0)
                {
                    return;
                }
                List<Pet> battledPets = new List<Pet>();
                foreach (Pet single in allPet)
                {
                    if (single.m_iBattledLocation > 0)
                    {
                        battledPets.Add(single);
                    }
                }
                SelectRole(sortText.totleSort(battledPets));
            }
            else
            {
                SelectRole(sortText.totleSort(allPet));
            }
        }

    }

    void SetPet(ulong PetID)
    {
        // The detail view is created once at a fixed position, and Preview is subscribed to it
        // only then; later calls just load the new pet into it.
        if (ShowSingle == null)
        {
            ShowSingle = NGUITools.AddChild(gameObject, ShowSinglePrefab);
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID,0);
            ShowSingle.transform.localPosition = new Vector3(-365, -286, 0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else
        {
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID,0);
        }
    }

    void NotLevelUpon(GameObject go)
    {
        GameApp.GetUIManager().PopNotifyMessageWnd("29350", true, null);
    }

    void Update()
    {
        if (InitSingleRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            // Batches are paced by time: with 10 pets, indexPlus runs 0, 3, 6, 9, giving batches
            // of 3, 3, 3 and 1, each waiting until more than indexPlus * 0.01 seconds have passed,
            // with at most one batch per frame.
            if (TimeTipCount > indexPlus * 0.01)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (indexPlus + i < InitPet.Count)
                    {
                        GameObject singleRole = NGUITools.AddChild(ListParent, prefabRole);
                        singleRole.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, InitPet[indexPlus + i],true);
                        singleRole.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, 0.4f);
                        //当卡牌等级小于20级的时候不能添加
                        if (InitPet[indexPlus + i].Level >= 20)
                        {
                            UIEventListener.Get(singleRole).onClick = SelectSingle;
                        }
                        else
                        {
                            UIEventListener.Get(singleRole).onClick = NotLevelUpon;
                        }

                        // Pets in a group get state 2; the pet matching the current selection by
                        // m_NetObjectID gets state 1, is enlarged and is shown in the detail view.
                        if (InitPet[indexPlus + i].isInGroupData())
                        {
                            singleRole.GetComponent<CardTemplateControl>().setState(2);
                        }

                        if (TuPoPanel.ToPoRoleID == InitPet[indexPlus + i].m_NetObjectID)
                        {
                            SingleCardTemplate = singleRole.GetComponent<CardTemplateControl>();
                            SingleCardTemplate.setState(1);
                            SingleCardTemplate.TempBigger(1.1f);
                            SetPet(SingleCardTemplate.CardId);
                        }
                        allListCard.Add(singleRole.GetComponent<CardTemplateControl>());
                    }
                }
                indexPlus += 3;
                ListParent.GetComponent<UIGrid>().Reposition();
                // With nothing selected, the first card under ListParent becomes the default,
                // scaled to 1.1 and shown; BasicCardTemplate is cleared only in OnDestroy, so this
                // happens once per panel.
                if (BasicCardTemplate == null&&TuPoPanel.ToPoRoleID==0&&ListParent.GetComponentsInChildren<CardTemplateControl>().Length>0)
                {
                    BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
                    BasicCardTemplate.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                    SetPet(BasicCardTemplate.CardId);
                }
                if (indexPlus >= InitPet.Count)
                {
                    // With no cards created at all, the detail view is destroyed and the method
                    // returns before the batching flags are reset.
                    if(allListCard.Count == 0)
                    {
                        if(ShowSingle != null)
                        {
                            DestroyImmediate(ShowSingle);
                        }
                        //没有符合条件的卡牌,就不运行下面的代码了
                        return;
                    }
                    // After the last batch the list is clamped into the scroll bounds and batching
                    // stops.
                    ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    InitSingleRoleSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0;
                }
            }
        }
    }
}
