/*
 * Shows the player's collectible cards as a scrolling grid, marks which ones are owned, and lets
 * one card be selected. Initialize must run first. It indexes the highest-level owned copy of each
 * card ID and builds a deduplicated catalogue from the card collection table. MakeSortByType, also
 * reached through UpdateOwnState, orders that catalogue with the shared sortText filter state and
 * hands it to ListAllCard, which only queues the order; Update then creates the queued cards three
 * at a time. Clicking a card runs SetSelectCard, which restyles the old and new selections and
 * passes the chosen Pet to OnSelectCallBack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardChooseComponent : MonoBehaviour
{
    public delegate void SelectCallBack(Pet pet);
    public GameObject RankSort, RaceSort;
    public GameObject CardListParent;
    public Transform DisappearObj;
    private Pet MainPet;
    public SelectCallBack OnSelectCallBack;
    public Shader GreyShader;
    public Shader ColorShader;

    /// <summary>
    /// Catalogue filled by Initialize: one Pet per qualifying card ID, either the owned
    /// highest-level copy or an unowned placeholder.
    /// </summary>
    private List<Pet> allPetList = new List<Pet>();
    /// <summary>
    /// Card widgets created by Update; ListAllCard and ReleaseData release their pets and destroy
    /// them.
    /// </summary>
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();
    /// <summary>
    /// Display order queued by ListAllCard and consumed by Update from index indexPlus onward.
    /// </summary>
    private List<Pet> ShowPetList = new List<Pet>();
    /// <summary>
    /// Maps a card's DB ID to the network object ID of its highest-level owned copy; a missing key
    /// means the player owns no copy.
    /// </summary>
    public Dictionary<int, ulong> singleHighLevelData = new Dictionary<int, ulong>();
    /// <summary>
    /// True while Update still has queued cards to create.
    /// </summary>
    bool beginToShow = false;
    float fTimer = 0;
    GameObject CardPrefab = null;
    CardTemplateControl CurrentSelectCart = null;
    /// <summary>
    /// Seconds accumulated since the current creation run started; compared against indexPlus to
    /// space out the batches.
    /// </summary>
    private float TimeTipCount = 0;
    /// <summary>
    /// Index in ShowPetList of the next card to create; it advances by 3 per batch.
    /// </summary>
    int indexPlus;

    public void Initialize()
    {
        MainPet = null;
        UIEventListener.Get(RankSort).onClick = OnClickRankSort;
        UIEventListener.Get(RaceSort).onClick = OnClickRaceSort;
        allPetList.Clear();
        List<Pet> tempPetList = new List<Pet>();
        foreach (KeyValuePair<ulong, Pet> kvp in CardData.Instance().GetCardDic())
        {
            // Only owned cards whose DB data has a second skill ID, neither empty nor "0", are
            // considered.
            if (kvp.Value.DBData != null && kvp.Value.DBData.Skill2ID != string.Empty && kvp.Value.DBData.Skill2ID != "0")
                tempPetList.Add(kvp.Value);
        }
        tempPetList.Sort((Pet small, Pet big) => { return (int)small.m_NetObjectID - (int)big.m_NetObjectID; });
        // Ordering by level ascending and then reversing leaves the highest level first, so the
        // loop below meets the highest-level copy of each DB ID before the others.
        tempPetList.Sort((Pet small, Pet big) => { return (int)(small.Level - big.Level); });
        tempPetList.Reverse();
        singleHighLevelData.Clear();
        for (int i = 0; i < tempPetList.Count; i++)
        {
            Pet pp = tempPetList[i];
            // Only the first copy per DB ID, which is the highest-level one, is kept; later
            // duplicates are skipped.
            if (!singleHighLevelData.ContainsKey(pp.DBData.ID))
                singleHighLevelData.Add(pp.DBData.ID, pp.m_NetObjectID);
        }

        foreach (KeyValuePair<int, CardCollectionData> kvp in DBManager.GetDBCardCollection().GetCardCollectionDBData())
        {
            DBPetData data = DBManager.GetDBPet().GetPetData(kvp.Value.CardId);
            // Only collection entries with existing pet data and a rank above 3 enter the
            // catalogue, and each ID enters once.
            if (data != null && data.Rank > 3)
            {
                // skip added
                if (allPetList.Find((Pet item) => { return item.DBData.ID == data.ID; }) != null)
                    continue;

                // This one card ID, when owned, is held apart as MainPet instead of joining the
                // catalogue, and ListAllCard puts it at the head of the display. Unowned IDs get a
                // new Pet built from the ID and 0.
                if (data.ID == 103411 && singleHighLevelData.ContainsKey(data.ID))
                {
                    MainPet = CardData.Instance().GetCardByUniqueID(singleHighLevelData[data.ID]);
                }
                else if (singleHighLevelData.ContainsKey(data.ID))
                    allPetList.Add(CardData.Instance().GetCardByUniqueID(singleHighLevelData[data.ID]));
                else
                    allPetList.Add(new Pet(data.ID, 0));
            }
        }
        tempPetList.Clear();
        if (CardPrefab == null)
            CardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        // The filter state lives in the shared sortText. Resetting both filters to 0 makes the
        // next MakeSortByType use PackageSort.
        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
    }

    //一次創建3個card
    void Update()
    {
        if (beginToShow)
        {
            if (CardPrefab != null && gameObject.activeInHierarchy)
            {
                TimeTipCount += Time.deltaTime;
                // Batches are gated by cumulative time. The batch at index 0 fires on the first
                // frame once any time has passed, the batch at index 3 after more than 0.03 s, and
                // the batch at index 6 after more than 0.06 s, so there is about 0.01 s per card
                // already created.
                if (TimeTipCount > indexPlus * 0.01)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (indexPlus + i < ShowPetList.Count)
                        {
                            GameObject Card = NGUITools.AddChild(CardListParent, CardPrefab);
                            Card.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, ShowPetList[indexPlus + i], true);
                            Card.GetComponent<CardTemplateControl>().SetJingJie((uint)ShowPetList[indexPlus + i].DBData.ID);
                            Card.GetComponent<CardTemplateControl>().isDisappearLine = true;
                            Card.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2.5f, false, 0.4f);
                            UIEventListener.Get(Card).onClick = SelectSingle;
                            DBPetData data = Card.GetComponent<CardTemplateControl>().myPet.DBData;

                            string existSortCombine = string.Empty;
                            bool isExist = true;
                            // -1 means no owned copy, and such a card is greyed out. Owned cards
                            // get state 4 when a red-dot condition holds and 0 otherwise.
                            int exist = GetCardHighLevelByDBID(data.ID);
                            if (exist == -1)
                            {
                                Card.GetComponent<CardTemplateControl>().SetShader(GreyShader);
                                isExist = false;
                            }
                            else
                                Card.GetComponent<CardTemplateControl>().setState(ShowAllHongDian(ShowPetList[indexPlus + i]) ? 4 : 0);

                            int hasExistInt = isExist ? 0 : 1;
                            // The GameObject name is a fixed-width key: one digit for ownership (0
                            // owned, 1 not), two digits for a star value (10 minus Rank when
                            // CardFlash is 1, otherwise 20 minus Rank), then the eight-digit ID.
                            // For example, an owned, non-flash, rank 5 card with ID 1234 gets
                            // "0"+"15"+"00001234" = "01500001234".
                            int starInt = data.CardFlash == 1 ? 10 - data.Rank : 10 + (10 - data.Rank);
                            existSortCombine += hasExistInt;
                            existSortCombine += starInt.ToString("d2");
                            existSortCombine += data.ID.ToString("d8");

                            Card.gameObject.name = existSortCombine;

                            allListCard.Add(Card.GetComponent<CardTemplateControl>());
                        }
                    }
                    // The first created card is selected automatically only when nothing is
                    // selected yet.
                    if (allListCard.Count > 0 && CurrentSelectCart == null)
                        SetSelectCard(allListCard[0]);

                    indexPlus = indexPlus + 3;
                    CardListParent.GetComponent<UIGrid>().Reposition();
                    // After the last batch, the scroll panel is pulled back within bounds and the
                    // paging state is reset, which stops further creation.
                    if (indexPlus >= ShowPetList.Count)
                    {
                        CardListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                        beginToShow = false;
                        TimeTipCount = 0;
                        indexPlus = 0;
                    }
                }
            }
        }
    }

    public void UpdateOwnState(bool ignoreNotOwned = false)
    {
        MakeSortByType(ignoreNotOwned);
    }

    public void UpdateLevelState()
    {
        foreach (CardTemplateControl cell in allListCard)
            cell.SetJingJie((uint)cell.myPet.DBData.ID);
    }

    public void RefreshAllCardNotify()
    {
        foreach (CardTemplateControl cell in allListCard)
        {
            // The selected card is skipped so that its state 1 is not overwritten; the others
            // return to 4 or 0.
            if (cell != CurrentSelectCart)
            {
                int exist = GetCardHighLevelByDBID(cell.myPet.DBData.ID);
                cell.setState(exist > 0 && ShowAllHongDian(cell.myPet) ? 4 : 0);
            }
        }
    }

    public void SetSelectCard(CardTemplateControl card)
    {
        // A null card is ignored and the current selection stays.
        if (card == null)
            return;
        // The previous selection gets its normal look back: red-dot or plain state, scale 1, and
        // the taller 96 by 162 collider.
        if (CurrentSelectCart != null)
        {
            int exist = GetCardHighLevelByDBID(CurrentSelectCart.myPet.DBData.ID);
            CurrentSelectCart.setState(exist > 0 && ShowAllHongDian(CurrentSelectCart.myPet) ? 4 : 0);
            CurrentSelectCart.TempBigger(1f);
            CurrentSelectCart.setColliderScale(new Vector3(96, 162, 1));
        }
        // The new selection gets state 1, a scale of 1.05 and a 96 by 150 collider, and then its
        // Pet is reported to OnSelectCallBack.
        CurrentSelectCart = card;
        CurrentSelectCart.setState(1);
        CurrentSelectCart.TempBigger(1.05f);
        CurrentSelectCart.setColliderScale(new Vector3(96, 150, 1));
        if (OnSelectCallBack != null)
            OnSelectCallBack(card.myPet);
    }

    public void MakeSortByType(bool ignoreNotOwned = false)
    {
        if (RankSort != null && RaceSort != null)
        {
            Debuger.Log("Set Datas" + sortText.CurrentRace + "rank" + sortText.CurrentRank);
            // The button labels show the current race and rank filter strings, indexed by the
            // sortText selections.
            RaceSort.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
            RankSort.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        }
        if (allPetList.Count > 0)
        {
            // With both filters at 0 the catalogue goes through PackageSort; if either filter is
            // set it goes through totleSort. An empty catalogue leaves the grid untouched.
            if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0)
            {
                Debuger.Log("AllPetList Sort Data");
                ListAllCard(sortText.PackageSort(allPetList), ignoreNotOwned);
            }
            else
            {
                Debuger.Log("AllPetList Sort Totle Data");
                ListAllCard(sortText.totleSort(allPetList), ignoreNotOwned);
            }
        }
    }

    /// <summary>
    /// Creates no cards itself. It clears the old grid, builds ShowPetList and sets beginToShow, so
    /// Update builds the new cards over the following frames.
    /// </summary>
    public void ListAllCard(List<Pet> tempInt, bool ignoreNotOwned = false)
    {
        if (allListCard.Count > 0)
        {
            foreach (CardTemplateControl card in allListCard)
            {
                // Each old card's pet is released before its GameObject is destroyed.
                card.myPet.Release();
                DestroyImmediate(card.gameObject);
            }
            allListCard.Clear();
        }
        // The emptied grid is repositioned and the scroll panel restricted so the view stays
        // within bounds before the new cards arrive.
        CardListParent.GetComponent<UIGrid>().Reposition();
        CardListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        beginToShow = true;
        indexPlus = 0;
        TimeTipCount = 0;

        List<Pet> highLevelCards = new List<Pet>();
        List<Pet> lowLevelCards = new List<Pet>();

        // MainPet, when set, comes first, then owned cards in tempInt's order, then unowned ones.
        if (MainPet != null)
        {
            highLevelCards.Add(MainPet);
        }

        for (int i = 0; i < tempInt.Count; i++)
        {
            Pet cardSearch = tempInt[i];
            if (GetCardHighLevelByDBID(cardSearch.DBData.ID) == -1)
            {
                lowLevelCards.Add(cardSearch);
            }
            else
            {
                highLevelCards.Add(cardSearch);
            }
        }

        ShowPetList.Clear();
        ShowPetList.AddRange(highLevelCards);
        // ignoreNotOwned leaves out the unowned cards, so only owned ones (and MainPet) are shown.
        if (!ignoreNotOwned)
        {
            ShowPetList.AddRange(lowLevelCards);
        }
        else
        {
            Debuger.Log("Ignored " + lowLevelCards.Count);
        }
    }


    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0f);
        SetSelectCard(go.GetComponent<CardTemplateControl>());
    }

    public void OnClickRankSort(GameObject go)
    {
        // If SortWnd is already open it is only reinitialised in rank mode 1. The three
        // FilerRankSort calls run only when the window is newly opened.
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(1, "CardZhuanJingWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(1, "CardZhuanJingWnd");
        CardSort.Instance.FilerRankSort(1);
        CardSort.Instance.FilerRankSort(2);
        CardSort.Instance.FilerRankSort(3);
    }

    public void OnClickRaceSort(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(0, "CardZhuanJingWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(0, "CardZhuanJingWnd");
    }

    public void ReSetQiangHuaCard(Pet QiangHuaPet)
    {
        // Every created card with the same DB ID is re-initialised around the given pet, passing
        // false as the last flag where Update passes true.
        foreach (CardTemplateControl card in allListCard)
        {
            if (card.myPet.DBData.ID == QiangHuaPet.DBData.ID)
                card.CardInit(true, true, 1f, QiangHuaPet, false);
        }
    }

    /// <summary>
    /// Stops any batch creation in progress and destroys the created cards, releasing their pets.
    /// </summary>
    public void ReleaseData()
    {
        beginToShow = false;
        TimeTipCount = 0;
        indexPlus = 0;
        if (allListCard.Count > 0)
        {
            foreach (CardTemplateControl card in allListCard)
            {
                card.myPet.Release();
                DestroyImmediate(card.gameObject);
            }
            allListCard.Clear();
        }
    }
    //获取卡牌最高等级  
    public int GetCardHighLevelByDBID(int DBID)
    {
        // Looks up the copy recorded at Initialize by its network ID and returns that pet's level
        // at call time. Returns -1 when the DB ID has no entry.
        if (singleHighLevelData.ContainsKey(DBID))
            return (int)CardData.Instance().GetCardByUniqueID(singleHighLevelData[DBID]).Level;
        return -1;
    }

    /// <summary>
    /// 红点
    /// </summary>
    public bool ShowAllHongDian(Pet mm_CurPet)
    {
        // Only owned cards can show a red dot, and any one of the three checks below is enough.
        if (GetCardHighLevelByDBID(mm_CurPet.DBData.ID) != -1)
        {
            if (CardDegreeData.Instance().IsCardCanEquip((uint)mm_CurPet.DBData.ID, mm_CurPet.Level))
            {
                return true;
            }
            if (ShenQiData.Instance().IsCardCanHeChengTuPo(mm_CurPet))
            {
                return true;
            }

            //用大于10级是为了与藏经阁里面的红点区分开
            if (mm_CurPet.Level > 10 &&
                GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(10).PlayerLevel)
            {
                // Counts the other owned copies with the same DB ID. The breakthrough check needs
                // BreakThroughNum below 6 and at least the next step's NeedCardNum. For example,
                // at BreakThroughNum 2 the entry for 3 is read; if it needs 2 cards and the player
                // holds two other copies, the dot shows.
                uint count = 0;
                foreach (KeyValuePair<ulong, Pet> v in CardData.Instance().GetCardDic())
                {
                    if (v.Value.DBData.ID == mm_CurPet.DBData.ID && v.Value.m_NetObjectID != mm_CurPet.m_NetObjectID)
                    {
                        count++;
                    }
                }
                if (mm_CurPet.BreakThroughNum < 6 && count >= DBManager.GetDBPet().GetDicPetTuPoDBData()[mm_CurPet.BreakThroughNum + 1].NeedCardNum)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
