/*
 * Caches table rows for card degree levels, ornaments, ornament suits and degree costs, plus the
 * player's ornament instances by UUID, each card's degree counter and the ornaments each card
 * wears. Add methods replace by key, except degree costs, which are appended and searched in
 * order. GetTotalAddValue combines GetEquipValue, which totals the HP and attack of a card's worn
 * ornaments, with GetZhuanJingValue, which turns the card's degree into base values, threshold
 * bonuses and skill flags. IsAnyEquipAvailable walks every card level recorded in CardData and
 * asks IsCardCanEquip whether some empty slot could take an unused owned ornament, using slot
 * state read from the CardZhuanJingWnd window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardDegreeData
{
    /// <summary>
    /// Which package tab last opened the item tip (packageItemComponent.OregainType); the first,
    /// the All tab, is also what a fresh static holds.
    /// </summary>
    public enum OregainType
    {
        TypeEqShow,
        TypeSuiPian,
        TypeItem,
        TypeShiPin,
    }

    /// <summary>
    /// Package type of a resource kept as a role counter (DbPackageItemUnit.PackageType, also the
    /// key of its DBPackage row), listed as packageItemComponent.GetPackageItemSprNameAndNum shows
    /// them. No code names their numbers (they come with the PackageBasic table); they count
    /// from 1001, clear of the reward codes the package screen treats apart (10, 28, 41, 42, 47)
    /// and of the id ranges of cards, chips and equipment.
    /// </summary>
    public enum JingHuaSuiPianType
    {
        YingXiongFragment = 1001,
        BaozhuFragment,
        ShenQiFragment,
        GoldCOq,
        SliverCOq,
        ComCOq,
        ApPoution,
        Ap,
        IPrestige,
        KillMons,
        CoolingTime,
        ScrollCount,
        StoneGeneral,
        StoneAdvanced,
        StoneSuper,
        CrystalGreen,
        CrystalBlue,
        CrystalPurple,
        CrystalGold,
        EquipChips,
        SilverBox,
        GoldBox,
        XLSZ,
        JiangHun,
        ShuaXinLing,
        JingHua,
        EggScore,
        GuildCoin,
        DrawCardTicket,
    }

    /// <summary>
    /// Ornament last passed to AddOrnamentProperty, whether new or replacing an entry.
    /// RemoveOrnamentProperty does not reset it.
    /// </summary>
    private OrnamentProperty lastAddedOrnament;

    Dictionary<uint, CardDegreeLevelData> mDicCardDegreeLevelData = new Dictionary<uint, CardDegreeLevelData>();
    Dictionary<uint, OrnamentData> mDicOrnamentData = new Dictionary<uint, OrnamentData>();
    Dictionary<uint, OrnamentSuitData> mDicOrnamentSuitData = new Dictionary<uint, OrnamentSuitData>();
    /// <summary>
    /// Cost rows in insertion order. Duplicates are kept and the first match wins.
    /// </summary>
    List<DegreeCostData> mListDegreeCostData = new List<DegreeCostData>();
    /// <summary>
    /// Owned ornament instances keyed by UUID.
    /// </summary>
    Dictionary<ulong, OrnamentProperty> mDicOrnamentProperty = new Dictionary<ulong, OrnamentProperty>();
    /// <summary>
    /// Degree counter per card table id.
    /// </summary>
    Dictionary<uint, CardOrnamentProperty> mDicCardOrnamentProperty = new Dictionary<uint, CardOrnamentProperty>();
    /// <summary>
    /// Worn ornaments per card table id.
    /// </summary>
    Dictionary<uint, CardOrnamentItem> mDicCardOrnamentItem = new Dictionary<uint, CardOrnamentItem>();

    public CardDegreeData()
    {

    }

    static CardDegreeData s_instance = null;
    /// <summary>
    /// Lazily creates the shared instance. The constructor is public, so separately built objects
    /// do not share its state.
    /// </summary>
    public static CardDegreeData Instance()
    {
        if (s_instance == null)
        {
            s_instance = new CardDegreeData();
        }
        return s_instance;
    }

    public OrnamentProperty LastAddedOrnament
    {
        get { return this.lastAddedOrnament; }
    }

	/// <summary>
	/// Clears player state only; the four table caches keep their rows.
	/// </summary>
	public void Clear()
	{
		mDicOrnamentProperty.Clear();
        mDicCardOrnamentProperty.Clear();
        mDicCardOrnamentItem.Clear();
	}

    /// <summary>
    /// A later row with the same card id replaces the earlier one.
    /// </summary>
    public void AddCardDegreeLevelData(CardDegreeLevelData data)
    {
        if (!mDicCardDegreeLevelData.ContainsKey(data.CardID))
        {
            mDicCardDegreeLevelData.Add(data.CardID, data);
        }
        else
        {
            mDicCardDegreeLevelData[data.CardID] = data;
        }
    }

    public CardDegreeLevelData GetCardDegreeLevelData(uint id)
    {
        if (mDicCardDegreeLevelData.ContainsKey(id))
        {
            return mDicCardDegreeLevelData[id];
        }

        return null;
    }

    public void AddOrnameentData(OrnamentData data)
    {
        if (!mDicOrnamentData.ContainsKey(data.ID))
        {
            mDicOrnamentData.Add(data.ID, data);
        }
        else
        {
            mDicOrnamentData[data.ID] = data;
        }
    }

    public OrnamentData GetOrnamentData(uint id)
    {
        if (mDicOrnamentData.ContainsKey(id))
        {
            return mDicOrnamentData[id];
        }

        return null;
    }
    public Dictionary<uint, OrnamentData> GetOrnamentDic()
    {
        return mDicOrnamentData;
    }

    public void AddOrnamentSuitData(OrnamentSuitData data)
    {
        if (!mDicOrnamentSuitData.ContainsKey(data.ID))
        {
            mDicOrnamentSuitData.Add(data.ID, data);
        }
        else
        {
            mDicOrnamentSuitData[data.ID] = data;
        }
    }

    public OrnamentSuitData GetOrnamentSuitData(uint id)
    {
        if (mDicOrnamentSuitData.ContainsKey(id))
        {
            return mDicOrnamentSuitData[id];
        }

        return null;
    }

    /// <summary>
    /// Replaces by UUID, then records the ornament as the last added.
    /// </summary>
    public void AddOrnamentProperty(OrnamentProperty or)
    {
        if (!mDicOrnamentProperty.ContainsKey(or.UUID))
        {
            mDicOrnamentProperty.Add(or.UUID, or);
        }
        else
        {
            mDicOrnamentProperty[or.UUID] = or;
        }
        lastAddedOrnament = or;
    }

    /// <summary>
    /// Removes the ornament from the owned map only; it stays in any card's list in
    /// mDicCardOrnamentItem.
    /// </summary>
    public void RemoveOrnamentProperty(UInt64 uuid)
    {
        if (mDicOrnamentProperty.ContainsKey(uuid))
        {
            mDicOrnamentProperty.Remove(uuid);
        }


    }
    public void AddDegreeCostData(DegreeCostData costData)
    {
        mListDegreeCostData.Add(costData);
    }


    /// <summary>
    /// Linear search for the first row matching both rank and level. Returns its Money, or -1 if no
    /// row matches. If two rows share a pair, the one added first is used.
    /// </summary>
    public int GetDegreeCost(int rank, int level)
    {
        int result = -1;
        foreach (DegreeCostData item in mListDegreeCostData)
        {
            if (item.Level == level && item.Rank == rank)
            {
                result = (int)item.Money;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Same search as GetDegreeCost, returning the row's CardLevel instead.
    /// </summary>
    public int GetDegreeNeedLevel(int rank,int level)
    {
        int result = -1;
        foreach (DegreeCostData item in mListDegreeCostData)
        {
            if (item.Level == level && item.Rank == rank)
            {
                result = (int)item.CardLevel;
                break;
            }
        }
        return result;
    }
    public Dictionary<ulong, OrnamentProperty> GetOrnamentPropertyDic()
    {
        return mDicOrnamentProperty;
    }

    /// <summary>
    /// Builds a new list of owned instances with this table id; it is empty, never null, when none
    /// match.
    /// </summary>
    public List<OrnamentProperty> GetExistOrnamentByID(uint id)
    {
        List<OrnamentProperty> existList = new List<OrnamentProperty>();
        foreach (var item in mDicOrnamentProperty)
        {
            if (item.Value.DBID == id)
                existList.Add(item.Value);
        }
        return existList;
    }
    public void AddCardOrnamentProperty(CardOrnamentProperty cor)
    {
        if (!mDicCardOrnamentProperty.ContainsKey(cor.cardDBID))
        {
            mDicCardOrnamentProperty.Add(cor.cardDBID, cor);
        }
        else
        {
            mDicCardOrnamentProperty[cor.cardDBID] = cor;
        }
    }

    public CardOrnamentProperty GetCardOrnamentProperty(uint cardID)
    {
        if (mDicCardOrnamentProperty.ContainsKey(cardID))
        {
            return mDicCardOrnamentProperty[cardID];
        }
        else
            return null;
    }

    /// <summary>
    /// Returns 0 when the card has no degree record.
    /// </summary>
    public int GetCardZhuanJingDegree(uint cardId)
    {
        CardOrnamentProperty cardOrProperty = Instance().GetCardOrnamentProperty(cardId);
        int deg = 0;
        if (null != cardOrProperty)
        {
            deg = (int)cardOrProperty.CardDegree;
        }
        return deg;
    }

    /// <summary>
    /// 增加精通度
    /// </summary>
    /// <param name="cardId"></param>
    public void UpdateIncreaseCardDegree(uint cardId)
    {
        // A new record gets one more than the CardDegree a fresh CardOrnamentProperty starts with.
        if (!mDicCardOrnamentProperty.ContainsKey(cardId))
        {
            CardOrnamentProperty cor = new CardOrnamentProperty();
            cor.cardDBID = cardId;
            cor.CardDegree = cor.CardDegree + 1;
            mDicCardOrnamentProperty.Add(cardId, cor);
        }
        else
        {
            mDicCardOrnamentProperty[cardId].CardDegree += 1;
        }
    }
    /// <summary>
    /// 增加卡牌饰品项
    /// </summary>
    /// <param name="item"></param>
    public void AddmCardOrnamentItem(CardOrnamentItem item)
    {
        if (!mDicCardOrnamentItem.ContainsKey(item.cardDBID))
        {
            mDicCardOrnamentItem.Add(item.cardDBID, item);
        }
        else
        {
            mDicCardOrnamentItem[item.cardDBID] = item;
        }
    }
    
    /// <summary>
    /// 获取卡牌身上装备项信息
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public CardOrnamentItem GetCardOrnametItem(uint cardId)
    {
        if (mDicCardOrnamentItem.ContainsKey(cardId))
        {
            return mDicCardOrnamentItem[cardId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Overwrites blood and attack with the sums of HPAdd and ATKAdd over the card's worn
    /// ornaments. Ornaments without a table row add nothing. Example: +50 HP/+10 attack and +0
    /// HP/+5 attack give 50 and 15. Returns true in all cases, with zeros when nothing is worn.
    /// </summary>
    public bool GetEquipValue(uint careID, ref int blood, ref int attack)
    {
        int atk = 0;
        int hp = 0;

        CardOrnamentItem coi = Instance().GetCardOrnametItem(careID);
        if (null != coi)
        {
            foreach (OrnamentProperty opItem in coi.cardItems)
            {
                OrnamentData od = Instance().GetOrnamentData(opItem.DBID);
                if (od != null)
                {
                    atk += (int)od.ATKAdd;
                    hp += (int)od.HPAdd;
                }
            }
        }

        blood = hp;
        attack = atk;

        return true;
    }

    /// <summary>
    /// Overwrites blood, attack and skill. Needs a degree-level row for cardID and a non-null skill
    /// list.
    /// </summary>
    public bool GetZhuanJingValue(uint cardID, ref int blood, 
        ref int attack,ref List<int> skill, bool bUseFakeLevel=false)
    {
        int deg = 0;

        CardDegreeLevelData cdld = GetCardDegreeLevelData(cardID);
        CardOrnamentProperty cop = GetCardOrnamentProperty(cardID);

        if (null != cop)
        {
            deg = (int)cop.CardDegree;
        }  

        // The degree of the current dreamland row replaces the player's own degree.
        if (bUseFakeLevel)
        {
            DreamLandDbData dldd =
                DBManager.GetDbDreamLand().GetDreamlandDbDataById(
                (int)DreamLandData.Instance().DreamlandInfo.m_dreamlandID);
            deg = dldd.Degree;
        }        

        // Base values come from the level row at the chosen degree; threshold bonuses are added
        // below.
        blood = (int)cdld.GetBlood(deg);
        attack = (int)cdld.GetAttack(deg);

        skill.Clear();

        // Entries 1 to 10 are read as [threshold, kind, value]. Each entry whose threshold is at
        // most deg applies: kind 1 adds value to blood, kind 2 adds it to attack, kind 3 appends a
        // 1 to skill.
        for (int i = 1; i < 11; i++)
        {
            uint[] degEntry = cdld.GetDeg(i);
            if (deg >= degEntry[0])
            {
                if (degEntry[1] == 1)
                {
                    blood += (int)degEntry[2];
                }
                else if (degEntry[1] == 2)
                {
                    attack += (int)degEntry[2];
                }
                else if (degEntry[1] == 3)
                {
                    skill.Add(1);
                }
            }
        }

       

        // Pads the list to at least three slots so indexes 0 to 2 are valid. More than three
        // kind-3 entries leave it longer.
        for (int i = skill.Count; i < 3; i++)// all skill
            skill.Add(0);

        // Kind-4 entries name a 1-based skill slot. Example: deg 5 with entries (3,1,200),
        // (4,3,0), (5,4,2), (6,2,50) adds 200 blood, gives skill [1], pads it to [1,0,0], then
        // turns it into [1,100,0]; the (6,2,50) entry is not reached.
        for( int i = 1 ; i<11 ; ++i)
        {
            uint[] degEntry = cdld.GetDeg(i);
            if (deg >= degEntry[0])
            {
                if (degEntry[1] == 4 && skill[(int)degEntry[2] - 1] == 0)
                    skill[(int)degEntry[2] - 1] = 100;// 清除为100 以表示已经激活
            }
        }

        return true;
    }

    /// <summary>
    /// 更生卡牌上面的装备信息
    /// </summary>
    /// <param name="cardId"></param>
    /// <param name="op"></param>
    public void UpdateCardOrnametItem(uint cardId, OrnamentProperty op)
    {
        // Creates an empty entry on first use. op is appended without checking whether it is
        // already worn.
        if (!mDicCardOrnamentItem.ContainsKey(cardId))
        {
            CardOrnamentItem item = new CardOrnamentItem();
            item.cardDBID = cardId;
            mDicCardOrnamentItem.Add(cardId, item);
        }
        mDicCardOrnamentItem[cardId].cardItems.Add(op);
    }

    /// <summary>
    /// Empties the card's list but keeps its entry.
    /// </summary>
    public void ClearCardOrnametItem(uint cardId)
    {
        if (mDicCardOrnamentItem.ContainsKey(cardId))
        {
            mDicCardOrnamentItem[cardId].cardItems.Clear();
        }
    }

    /// <summary>
    /// Adds to the caller's blood and attack instead of overwriting them: equipment totals first,
    /// then degree totals. The temporaries are reused, but GetZhuanJingValue overwrites them, so
    /// equipment is not counted twice. Example: blood 1000, equipment HP 50 and degree blood 300
    /// give 1350. skill is overwritten.
    /// </summary>
    public void GetTotalAddValue(uint cardID, ref int blood, ref int attack, 
        ref List<int> skill, bool bUseFakeLevel=false)
    {
        int bloobaddEnq = 0;
        int Atkadd = 0;
        GetEquipValue(cardID, ref bloobaddEnq, ref Atkadd);
        blood += bloobaddEnq;
        attack += Atkadd;
        List<int> sk = new List<int>();
        GetZhuanJingValue(cardID, ref bloobaddEnq, ref Atkadd, ref skill, bUseFakeLevel);
        blood += bloobaddEnq;
        attack += Atkadd;
    }

    /// <summary>
    /// Checks every recorded card without stopping early; returns true if any card passes.
    /// </summary>
    public bool IsAnyEquipAvailable()
    {
        bool result = false;

        CardData.Instance().EnumerateAlreadyHadCards((dbid, level) =>
        {
            if (IsCardCanEquip(dbid, level))
            {
                result = true;
            }
        });

        return result;
    }

    /// <summary>
    /// Needs the CardZhuanJingWnd window to be registered. Returns false for cards the window
    /// reports at top level, and for cards below level 2.
    /// </summary>
    public bool IsCardCanEquip(uint dbid, uint level)
    {
        CardZhuanJingWnd wnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;

        Dictionary<int, OrnamentProperty> equipAvailableDic = new Dictionary<int, OrnamentProperty>();

        if (wnd.IsLevelTop(dbid))
        {
            return false;
        }

        if (level < 2)
        {
            return false;
        }

        equipAvailableDic.Clear();
        // UUIDs the window lists for the card. The copy is indexed by slot below, so it must hold
        // at least six entries.
        ulong[] exitUid = wnd.GetExistUUID(dbid);
        List<ulong> exitList = new List<ulong>(exitUid);

        List<uint> notExitEquips = new List<uint>();
        List<string> iconList = new List<string>();
        List<string> rimList = new List<string>();
        List<int> havingCounts = new List<int>();

        // Slots 1 to 6, with loop index i equal to slot minus 1. Only slots the window reports as
        // 0 are examined.
        for (int i = 0; i < 6; i++)
        {
            int pos = i + 1;
            if (wnd.IsEquipInPos(dbid, i + 1) == 0) // OR为0
            {
                uint equipDbid = wnd.GetEquipByPos(dbid, (uint)pos);
                string icon = string.Empty;
                string rimName = string.Empty;

                OrnamentData data = GetOrnamentData(equipDbid);
                if (null != data)
                {
                    icon = data.IconName;
                    rimName = data.RimName;
                }

                List<OrnamentProperty> ownedOrnaments = GetExistOrnamentByID(equipDbid);
                if (ownedOrnaments.Count > 0)
                {
                    iconList.Add(icon);
                    rimList.Add(rimName);
                    havingCounts.Add(ownedOrnaments.Count);
                }
                else  // 背包里没装备 
                {
                    notExitEquips.Add(equipDbid);
                }

                // The first owned instance of the slot's table id that is not yet in exitList
                // claims slot i. Writing it into exitList stops a later slot from claiming the
                // same instance; for example, two empty slots wanting one ornament with a single
                // owned copy give one claim.
                foreach (OrnamentProperty op in ownedOrnaments)
                {
                    if (!exitList.Contains(op.UUID))
                    {
                        exitList[i] = op.UUID;
                        equipAvailableDic.Add(i, op);
                        break;
                    }
                }
            }
        }

        // True when at least one slot claimed an instance.
        if (equipAvailableDic.Count > 0)
        {
            return true;
        }

        return false;
    }
}
