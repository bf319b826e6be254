/*
 * Holds the player's cards as Pet objects keyed by unique id, plus a map from battle position to
 * the unique id placed there, and a set of read-and-reset reward totals. Cards enter through the
 * two AddCard overloads. Both reject unknown table ids and repeated unique ids, may record the
 * main pet, and end in AddNewCard, which fires the one-shot new-card callback. The source-mode
 * overload also reports the card's table id to a per-source list, the battle window, the sweep
 * window or the battle result data. Chip, gold, exp and friend AP/VP/EP totals are gathered by
 * Gain/Add calls and drained by their Get calls, so each value is handed out once. A separate map
 * keeps the highest level reported per table id, which CardDegreeData walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardData
{
    /// <summary>
    /// Owned cards keyed by unique id. DelPetByUniqueID removes entries from this map only, and
    /// ClearAll empties it together with the battle map.
    /// </summary>
    Dictionary<ulong, Pet> m_CardDic = new Dictionary<ulong, Pet>();
    Pet m_MainPet = null;
    /// <summary>
    /// Assigned by the private constructor the first time Instance() builds an object; later
    /// constructions leave it unchanged.
    /// </summary>
    static CardData m_Instance = null;

    public delegate void NewCardCallback();

    /// <summary>
    /// Table ids of cards gained, one list per source. The source-mode AddCard appends to them and
    /// GetCardList returns them live; the battle list is also emptied by AddCard itself, two ids at
    /// a time.
    /// </summary>
    List<uint> mCardList_Mon = new List<uint>();
    List<uint> mCardList_Box = new List<uint>();
    List<uint> mCardList_Bat = new List<uint>();

    ulong mLastAddedCardDBID = 0;

    /// <summary>
    /// Static, so a handler outlives any one instance. AddNewCard invokes it and then nulls it, so
    /// a handler runs for one new card only.
    /// </summary>
    public static event NewCardCallback mOnNewCardCallback;

    List<GainChipData> mChipList_Box = new List<GainChipData>();
    /// <summary>
    /// Latest chip from AddChip, which is also the last element of mChipList_Box until a getter
    /// clears it.
    /// </summary>
    GainChipData mLastGainedChip_Box = null;

    int mGainedGoldCount_Box = 0;
    uint mTotalGainedGold_Box = 0;

    int mGainedExpCount_Box = 0;
    uint mTotalGainedExp_Box = 0;
    
    uint mTotalGainedAP_Friend = 0;

    uint mTotalGainedVP_Friend = 0;

    uint mTotalGainedEp_Friend = 0;

    List<TUserHelperBoxState> gainedGoldBox = new List<TUserHelperBoxState>();

    public uint TotalGainedAP_Friend
    {
        get { return mTotalGainedAP_Friend; }
    }

    public uint TotalGainedVP_Friend
    {
        get { return mTotalGainedVP_Friend; }
    }

    /// <summary>
    /// Unlike the AP and VP totals, this one can be written from outside. Reading it through the
    /// property does not reset it; only GetGainedEP_Friend does.
    /// </summary>
    public uint TotalGainedEp_Friend
    {
        get { return mTotalGainedEp_Friend; }

        set { mTotalGainedEp_Friend = value; }
    }

    public List<TUserHelperBoxState> GainedGoldBox
    {
        get { return gainedGoldBox; }
    }
    
    /// <summary>
    /// One chip reward: star type, table id (10 plus the star type when AddChip was given 0) and
    /// count.
    /// </summary>
    public class GainChipData
    {
        public byte starType;
        public uint cardDBID;
        public uint count;
    }

    /// <summary>
    /// Battle position to unique id. AddCard fills it for positive locations, and UpdateCardBattled
    /// swaps the whole dictionary.
    /// </summary>
    Dictionary<int, ulong> m_DicCardBattled = new Dictionary<int, ulong>();

    /// <summary>
    /// Private, so objects come from Instance() only.
    /// </summary>
    CardData() 
    {
        if (m_Instance != null)
            return;

        m_Instance = this;
    }
    
    /// <summary>
    /// Highest level reported per card table id, kept by SetCardHighestLevel and independent of
    /// m_CardDic.
    /// </summary>
    Dictionary<uint, uint> m_DicCardHighestLevel = new Dictionary<uint, uint>();

    public static CardData Instance()
    {
        if (m_Instance == null)
        {
            new CardData();
        }

        return m_Instance;
    }

    /// <summary>
    /// Resets cards, main pet and battle positions only. The per-source lists, the
    /// chip/gold/exp/friend totals and the highest-level map survive; that map has its own
    /// ClearCardHighestLevel.
    /// </summary>
    public void ClearAll()
    {
        m_CardDic.Clear();
        m_MainPet = null;
        m_DicCardBattled.Clear();
    }

    public Pet GetCardByUniqueID(ulong uniqueID)
    {
        Pet pet = null;
        if(m_CardDic.TryGetValue(uniqueID, out pet))
        {
            return pet;
        }
        return null;
    }

    /// <summary>
    /// Returns 0 for an empty position, so callers read 0 as no card.
    /// </summary>
    public ulong GetBattledUniqueIDCardByPos(int  pos)
    {
        ulong cardDBID = 0;
        if (m_DicCardBattled.TryGetValue(pos, out cardDBID))
            return cardDBID;
        return 0;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers affect this store.
    /// </summary>
    public Dictionary<ulong, Pet> GetCardDic()
    {
        return m_CardDic;
    }

    public Dictionary<int, ulong> GetCardDicBattled()
    {
        return m_DicCardBattled;
    }

    /// <summary>
    /// Scans positions 1 through 12 in ascending order and returns the table id of the first
    /// captain found, or -1 if there is none. Positions outside that range are never checked. Every
    /// battled unique id is expected to exist in m_CardDic.
    /// </summary>
    public int GetCaptainDBID()
    {
        Dictionary<int, ulong> battleLit = GetCardDicBattled();
        for (int i = 1; i <= 12; i++)
		{
            ulong uniqueID = 0;
            if (battleLit.TryGetValue(i, out uniqueID))
            {
                if (GetCardByUniqueID(uniqueID).IsCaptain)
                    return GetCardByUniqueID(uniqueID).DBData.ID;
            }
		}
        return -1;
    }

    /// <summary>
    /// Same ascending scan as GetCaptainDBID, returning the captain's unique id, or 0 if there is
    /// none.
    /// </summary>
    public ulong GetCaptainUUID()
    {
        Dictionary<int, ulong> battleLit = GetCardDicBattled();
        for (int i = 1; i <= 12; i++)
        {
            ulong uniqueID = 0;
            if (battleLit.TryGetValue(i, out uniqueID))
            {
                if (GetCardByUniqueID(uniqueID).IsCaptain)
                    return uniqueID;
            }
        }
        return 0;
    }



    /// <summary>
    /// The old dictionary is cleared before it is replaced, so a caller still holding it from
    /// GetCardDicBattled sees it empty. The new one is kept by reference, so the caller's later
    /// changes show here.
    /// </summary>
    public void UpdateCardBattled(Dictionary<int, ulong> dicBattled)
    {
        m_DicCardBattled.Clear();
        m_DicCardBattled = dicBattled;
    }

    /// <summary>
    /// Counts other copies of the same table id whose location is -1 (not placed in battle).
    /// Example: cards A (queried), B at position 2 and C off battle, all of one table id, gives 1
    /// (C only). uniqueID must be owned.
    /// </summary>
    public int GetBreakCardNum(ulong uniqueID)
    {
        int dbID = GetCardByUniqueID(uniqueID).DBData.ID;
        int cardNum = 0;
        foreach (var item in m_CardDic)
        {
            if (item.Value.DBData.ID == dbID && item.Key != uniqueID && item.Value.m_iBattledLocation == -1)
                cardNum += 1;
            else
                continue;
        }
        return cardNum;
    }
    /// <summary>
    /// A table id of 0 is ignored; for a uint, &lt;= 0 means exactly 0. The duplicate check runs
    /// after the Pet is built but before either map is touched, so a rejected card leaves no battle
    /// entry.
    /// </summary>
    public void AddCard(uint dbID, ulong uniqueID, uint level, int locationID = -1)
    {
        if (dbID <= 0)
            return;

        DBPetData dbPetData = DBManager.GetDBPet().GetPetData((int)dbID );
        if (dbPetData == null)
        {
            Debuger.LogWarning("<CreatePet Error> Pet.DBID not exist, dbid = " + dbID);
            return;
        }
        Pet pet = new Pet((int)dbID, uniqueID);
        pet.Level = level;
        pet.m_iBattledLocation = locationID;
        if (m_CardDic.ContainsKey(uniqueID) == true)
        {
            Debuger.LogWarning("Already have the card uniqueID " + uniqueID);
            return;
        }

     
        // Only positive locations are placed. Dictionary.Add throws if another card already holds
        // that position.
        if (locationID >0)
        {
           
                m_DicCardBattled.Add(locationID, uniqueID);
           
        }

        if (IsMainPet(pet) == true)
        {
            m_MainPet = pet;
        }

        Debuger.LogWarning("dbID " + dbID + "uniqueID" + uniqueID + "break" + pet.BreakThroughNum);
        m_CardDic.Add(uniqueID, pet);
        AddNewCard(dbID);
    }

    /// <summary>
    /// Builds the card from a server card record, copying level, exp, break-through count and the
    /// three skill-up counts. A bISBattle of 0 forces location -1. Unlike the other overload, this
    /// one never writes m_DicCardBattled.
    /// </summary>
    public void AddCard(byte srcMode, TCardInfo card)
    {
        DBPetData dbPetData = DBManager.GetDBPet().GetPetData((int)card.unCardDBID);
        if (dbPetData == null)
        {
            Debuger.LogWarning("<CreatePet Error> Pet.DBID not exist, dbid = " + card.unCardDBID);
            return;
        }
        Pet pet = new Pet((int)card.unCardDBID, card.unCardUUID);
        if (pet == null)
        {
            Debuger.LogWarning("pet == null");
            return;
        }

        // 做一些初始化
        pet.Level = card.unLevel;
        pet.CurExp = card.unCurrentExp;
        pet.BreakThroughNum = card.unBreakThroughNum;

        pet.uFirstSkillUpCount = card.uFirstSkillUpCount;
        pet.uSecondSkillUpCount = card.uSecondSkillUpCount;
        pet.uThirdSkillUpCount = card.uThirdSkillUpCount;

        if (card.bISBattle == 0)
        {
            pet.m_iBattledLocation = -1;
        }

        if (m_CardDic.ContainsKey(card.unCardUUID) == true)
        {
            Debuger.LogWarning("Already have the card uniqueID " + card.unCardUUID);
            return;
        }

        if (IsMainPet(pet) == true)
        {
            m_MainPet = pet;
        }
        m_CardDic.Add(card.unCardUUID, pet);

        // The card is already stored at this point, so the source only decides where its table id
        // is reported. Tower cards go to the sweep window when it is open and to BattleResultData
        // otherwise, and they enter no per-source list. Unknown modes are reported nowhere.
        switch (srcMode)
        {
            case (byte)AddCardSrc.AC_FROM_MONSTER:
                {
                    Debuger.Log("==================================" +
                    "====== Add Card From Monster");
                }
                mCardList_Mon.Add(card.unCardDBID);
                break;
            case (byte)AddCardSrc.AC_FROM_BOX:
                {
                    Debuger.Log("==================================" +
                    "====== Add Card From Box");
                }
                mCardList_Box.Add(card.unCardDBID);
                break;
            case (byte)AddCardSrc.AC_FROM_BATTLE:
                {
                    Debuger.Log("==================================" +
                    "====== Add Card From Battle");
                }
                mCardList_Bat.Add(card.unCardDBID);
                // Battle cards are reported in pairs. The first id waits in the list; the second
                // sends both to BattleWnd.SetCardReward and empties the list.
                if (2 == mCardList_Bat.Count)
                {
                    BattleWnd wnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
                    wnd.SetCardReward((int)mCardList_Bat[0],
                        (int)mCardList_Bat[1]);
                    mCardList_Bat.Clear();
                }
                break;
            case (byte)AddCardSrc.AC_FROM_TOWER:
                {
                    Debuger.Log("==================================" +
                        "====== Add Card From Tower");
                }

                if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
                {
                    SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CARD, 1, (int)card.unCardDBID);
                }
                else
                {
                    BattleResultData.Instance().CardList.Add((int)card.unCardDBID);
                }

                break;
            default:
                break;
        }
        AddNewCard(card.unCardDBID);
    }

    /// <summary>
    /// Compares the pet's table-row id against the three fixed ids.
    /// </summary>
    public bool IsMainPet(Pet pet)
    {  //功德魔君 101308， 大天棋士 101410 战神夏侯惇 101501
       bool ret =false;
       if (pet.DBData.ID == 101308 || pet.DBData.ID == 101410
           || pet.DBData.ID == 101501)
       {
           ret = true;
       }
       return ret;
    }

    /// <summary>
    /// Sorts a copy of all owned cards by table id, highest first, so the highest qualifying id
    /// becomes the main pet. For example, owning 101308 and 101501 yields 101501. If no card
    /// qualifies, the previous m_MainPet is returned unchanged, possibly null.
    /// </summary>
    public Pet GetMainPet()
    {
        List<Pet> cardList = new List<Pet>(Instance().GetCardDic().Values);
        cardList.Sort((a, b) => { 
                                   return b.DBData.ID - a.DBData.ID; });

        foreach (Pet member in cardList)
        {
            if (IsMainPet(member))
            {
                m_MainPet = member;
                break;
            }
        }
        return m_MainPet;
    }

    /// <summary>
    /// Removes the card from m_CardDic only. m_DicCardBattled and m_MainPet keep any reference to
    /// it.
    /// </summary>
    public void DelPetByUniqueID(ulong uniqueID)
    {
        if (m_CardDic.ContainsKey(uniqueID) == false)
        {
            Debuger.LogWarning("Illegal uniqueID " + uniqueID);
            return;
        }

        m_CardDic.Remove(uniqueID);
    }

    void InitPets()
    {
    }

    /// <summary>
    /// Stores the table id, widened to ulong, for GetLastAddedCard, then fires and clears the
    /// one-shot callback.
    /// </summary>
    void AddNewCard(ulong newCard)
    {
        mLastAddedCardDBID = newCard;

        if (mOnNewCardCallback != null)
        {
            mOnNewCardCallback();
            mOnNewCardCallback = null;
        }
    }

    /// <summary>
    /// Replaces any callback still pending instead of adding to it.
    /// </summary>
    public void SetAddNewCardCallback(NewCardCallback newCardCallback)
    {
        mOnNewCardCallback = newCardCallback;
    }

    public ulong GetLastAddedCard()
    {
        return mLastAddedCardDBID;
    }

    public void ResetLastAddedCard()
    {
        mLastAddedCardDBID = 0;
    }

    /// <summary>
    /// Returns the live list. Tower and unknown modes have no case and yield null.
    /// </summary>
    public List<uint> GetCardList(byte srcMode)
    {
        switch (srcMode)
        {
            case (byte)AddCardSrc.AC_FROM_MONSTER:
                {
                    return mCardList_Mon;
                }
            case (byte)AddCardSrc.AC_FROM_BOX:
                {
                    return mCardList_Box;
                }
            case (byte)AddCardSrc.AC_FROM_BATTLE:
                {
                    return mCardList_Bat;
                }
            default:
                {
                    return null;
                }
        }
    }

    public void ResetCardList(byte srcMode)
    {
        switch (srcMode)
        {
            case (byte)AddCardSrc.AC_FROM_MONSTER:
                {
                    mCardList_Mon.Clear();
                }
                break;
            case (byte)AddCardSrc.AC_FROM_BOX:
                {
                    mCardList_Box.Clear();
                }
                break;
            case (byte)AddCardSrc.AC_FROM_BATTLE:
                {
                    mCardList_Bat.Clear();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A table id of 0 is replaced by 10 plus the star type; for example, star type 3 gives 13.
    /// </summary>
    public void AddChip(byte chipStarType, uint dbid, uint num)
    {
        if( dbid <= 0 )
        {
            dbid = (uint)(10 + chipStarType);
        }

        mLastGainedChip_Box = new GainChipData();
        mLastGainedChip_Box.starType = chipStarType;
        mLastGainedChip_Box.cardDBID = dbid;
        mLastGainedChip_Box.count = num;

        mChipList_Box.Add(mLastGainedChip_Box);
    }

    public bool IsGainedChip()
    {
        return null != mLastGainedChip_Box;
    }

    /// <summary>
    /// Hands the latest chip out once: it clears mLastGainedChip_Box and drops the list's last
    /// element. Afterwards IsGainedChip is false even if older chips remain in the list.
    /// </summary>
    public GainChipData GetLastGainedChip()
    {
        GainChipData chipData = mLastGainedChip_Box;

        mLastGainedChip_Box = null;

        if (null != mChipList_Box && mChipList_Box.Count > 0)
            mChipList_Box.RemoveAt(mChipList_Box.Count - 1);

        return chipData;
    }

    /// <summary>
    /// Drains every chip in gain order and clears the latest-chip marker as well.
    /// </summary>
    public GainChipData[] GetAllGainedChip()
    {
        GainChipData[] ret = mChipList_Box.ToArray();
        mChipList_Box.Clear();

        mLastGainedChip_Box = null;

        return ret;
    }

    public int GetGainedChipCount()
    {
        return mChipList_Box.Count;
    }

    /// <summary>
    /// Empties the list but leaves mLastGainedChip_Box set, so IsGainedChip can still return true.
    /// </summary>
    public void ClearGainedChipList()
    {
        Debuger.Log( mChipList_Box.Count + "Chips cleared!!!!!!!!!!!!!!!!!!!");

        mChipList_Box.Clear();
    }

    /// <summary>
    /// Adds to the sum and counts the call. uint addition wraps in the default unchecked context.
    /// </summary>
    public void GainExp(uint exp)
    {
        mTotalGainedExp_Box += exp;
        mGainedExpCount_Box++;
    }
    
    public bool IsGainedExp()
    {
        return mGainedExpCount_Box > 0;
    }

    /// <summary>
    /// Read-and-reset. For example, GainExp(30) then GainExp(20) returns 50, and both the sum and
    /// the count go back to 0.
    /// </summary>
    public uint GetGainedExp()
    {
        Debuger.Log(mGainedExpCount_Box + "Exp cleared!!!!!!!!!!!!!!!!!!!");

        uint exp = mTotalGainedExp_Box;
        mTotalGainedExp_Box = 0;
        mGainedExpCount_Box = 0;
        return exp;
    }

    public int GetGainedExpCount()
    {
        return mGainedExpCount_Box;
    }

    /// <summary>
    /// Works like GainExp, for gold.
    /// </summary>
    public void GainGold(uint gold)
    {
        mTotalGainedGold_Box += gold;
        mGainedGoldCount_Box++;
    }

    public bool IsGainedGold()
    {
        return mGainedGoldCount_Box > 0;
    }

    public uint GetGainedGold()
    {
        Debuger.Log(mGainedGoldCount_Box + "Gold cleared!!!!!!!!!!!!!!!!!!!");

        uint gold = mTotalGainedGold_Box;
        mTotalGainedGold_Box = 0;
        mGainedGoldCount_Box = 0;
        return gold;
    }

    public int GetGainedGoldCount()
    {
        return mGainedGoldCount_Box;
    }

    public void GainAP_Friend(uint ap)
    {
        mTotalGainedAP_Friend += ap;
    }

    /// <summary>
    /// Read-and-reset, unlike the TotalGainedAP_Friend property, which only reads.
    /// </summary>
    public uint GetGainedAP_Friend()
    {
        uint ap = mTotalGainedAP_Friend;
        mTotalGainedAP_Friend = 0;
        return ap;
    }

    public void GainEP_Friend(uint ep)
    {
        mTotalGainedEp_Friend += ep;
    }

    public uint GetGainedEP_Friend()
    {
        uint ep = mTotalGainedEp_Friend;
        mTotalGainedEp_Friend = 0;
        return ep;
    }

    public void GainVP_Friend(uint vp)
    {
        mTotalGainedVP_Friend += vp;
    }

    public uint GetGainedVP_Friend()
    {
        uint vp = mTotalGainedVP_Friend;
        mTotalGainedVP_Friend = 0;
        return vp;
    }

    /// <summary>
    /// Keeps the maximum per table id. With 5 stored, a report of 3 is ignored and 7 replaces it.
    /// The first report for an id is always stored.
    /// </summary>
    public void SetCardHighestLevel(uint dbid, uint level)
    {
        if (m_DicCardHighestLevel.ContainsKey(dbid) && level < m_DicCardHighestLevel[dbid])
        {
            return;
        }

        m_DicCardHighestLevel[dbid] = level;
    }

    /// <summary>
    /// Calls back once per (table id, highest level) pair, in dictionary order.
    /// </summary>
    public void EnumerateAlreadyHadCards(System.Action<uint, uint> callBack)
    {
        foreach (var kvp in m_DicCardHighestLevel)
        {
            callBack(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Returns -1 for ids never reported.
    /// </summary>
    public int GetCardHighestLevel(uint dbid)
    {
        if (m_DicCardHighestLevel.ContainsKey(dbid))
        {
            return (int)m_DicCardHighestLevel[dbid];
        }

        return -1;
    }

    public void ClearCardHighestLevel()
    {
        m_DicCardHighestLevel.Clear();
    }
}
