/*
 * Keeps the player's artifact state: chip counts per artifact ID, and per card DB ID the three
 * slots (exclusive, slot 1, slot 2), each with ID, level and break count. UpdateShenQiChipData and
 * UpdateShenQiData write this state, and the second uses the card's pet table row to decide which
 * slot an artifact belongs to. ComputeAllAttackHpValue turns the stored slots plus artifact table
 * rows into attack and HP bonuses and skill flags. ComputeMonAllAttackHpValue does the same from a
 * pet table row and given break counts, without stored state. IsCardCanHeChengTuPo compares owned
 * chips with each slot's next chip requirement, and ClearData empties everything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of one artifact slot; a ShenQiID of 0 is read by the stat and chip code as an empty slot.
/// </summary>
public class SingleShenQiInfo
{
    public uint ShenQiID;
    public uint Level;
    /// <summary>
    /// Break count, read as 0 to 3 when choosing the ATKAdd/HPAdd and ChipNeed columns.
    /// </summary>
    public uint TupoNum;
}

/// <summary>
/// The three artifact slots of one card: the exclusive one, then slots 1 and 2.
/// </summary>
public class CardShenQiInfo
{
    /// <summary>
    /// Each slot starts as its own object with all fields 0, so an unset slot reads as empty and
    /// InitShenQiInfo can write into it without a null check.
    /// </summary>
    public SingleShenQiInfo ZhuanJingShenQiInfo = new SingleShenQiInfo();
    public SingleShenQiInfo ShenQi1Info = new SingleShenQiInfo();
    public SingleShenQiInfo ShenQi2Info = new SingleShenQiInfo(); 

    /// <summary>
    /// type picks the slot, 0 exclusive and 1 or 2 the others; any other value is ignored.
    /// </summary>
    public void InitShenQiInfo(int type, AckShenQiInfo infoFrom)
    {
        // Fields are copied into the existing slot object rather than replacing it, so a
        // CardShenQiInfo already returned by GetShenQiInfoByCardDBID shows the new values.
        switch (type)
        {
            case 0:
                ZhuanJingShenQiInfo.ShenQiID = infoFrom.ShenQiID;
                ZhuanJingShenQiInfo.Level = infoFrom.Level;
                ZhuanJingShenQiInfo.TupoNum = infoFrom.TupoNum;
                break;
            case 1:
                ShenQi1Info.ShenQiID = infoFrom.ShenQiID;
                ShenQi1Info.Level = infoFrom.Level;
                ShenQi1Info.TupoNum = infoFrom.TupoNum;
                break;
            case 2:
                ShenQi2Info.ShenQiID = infoFrom.ShenQiID;
                ShenQi2Info.Level = infoFrom.Level;
                ShenQi2Info.TupoNum = infoFrom.TupoNum;
                break;
        }
    }
}

/// <summary>
/// Lazy singleton holding artifact chip counts and per-card artifact slots, plus the stat and
/// chip-readiness calculations built on them.
/// </summary>
public class ShenQiData
{
    private Dictionary<uint, uint> mDicShenQiChipData = new Dictionary<uint, uint>();       // 玩家神器状态数据 <神器ID，碎片数目> 

    /// <summary>
    /// Keyed by the card DB ID that is also passed to GetPetData; an entry exists only after
    /// UpdateShenQiData has run for that card.
    /// </summary>
    private Dictionary<uint, CardShenQiInfo> mDicShenQiData = new Dictionary<uint, CardShenQiInfo>();

    private static ShenQiData s_instance = null;
    /// <summary>
    /// Created on first call, with no locking; IsCardCanHeChengTuPo reads chip counts through this
    /// accessor rather than through the object it is called on.
    /// </summary>
    public static ShenQiData Instance()
    {
        if (s_instance == null)
        {
            s_instance = new ShenQiData();
        }
        return s_instance;
    }

    #region 查询相关
    /// <summary>
    /// Returns the stored object itself, so changes made by callers change the stored state; null
    /// means no artifact update has arrived for the card.
    /// </summary>
    public CardShenQiInfo GetShenQiInfoByCardDBID(uint cardDBID)
    {
        if (mDicShenQiData.ContainsKey(cardDBID))
        {
            return mDicShenQiData[cardDBID];
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers that edit it change the stored
    /// chip counts.
    /// </summary>
    public Dictionary<uint, uint> GetShenQiChipDic()
    {
        return mDicShenQiChipData;
    }

    /// <summary>
    /// An unknown ID returns 0, the same as an ID with no chips.
    /// </summary>
    public uint GetChipNumByShenQiID(uint ID)
    {
        if (mDicShenQiChipData.ContainsKey(ID))
            return mDicShenQiChipData[ID];

        return 0;
    }
    #endregion

    #region 更新相关
    /// <summary>
    /// The new count replaces the old one rather than adding to it, e.g. ID 7 holding 5 chips and
    /// an update (7, 3) leaves 3.
    /// </summary>
    public void UpdateShenQiChipData(uint id, uint num)
    {
        if (mDicShenQiChipData.ContainsKey(id))
        {
            mDicShenQiChipData[id] = num;
        }
        else
        {
            mDicShenQiChipData.Add(id, num);
        }
    }

    /// <summary>
    /// The card's entry is created even when the artifact matches none of its slots, leaving it at
    /// default values.
    /// </summary>
    public void UpdateShenQiData(uint dbid, AckShenQiInfo info, bool isNew = false)
    {
        // The entry is created before the table lookup so the slot write below always has an
        // object to write into.
        if (!mDicShenQiData.ContainsKey(dbid))
        {
            CardShenQiInfo tempInfo = new CardShenQiInfo();
            mDicShenQiData.Add(dbid, tempInfo);
        }

        // The pet table row supplies the three configured artifact IDs, which are compared as int
        // against the incoming uint ID.
        DBPetData cardDB = DBManager.GetDBPet().GetPetData((int)dbid);
        // The table row decides the slot, so the exclusive slot wins if one ID is configured in
        // more than one.
        if (cardDB.ZhuanShuShenQi == (int)info.ShenQiID)
        {
            mDicShenQiData[dbid].InitShenQiInfo(0, info);
        }
        else if (cardDB.ShenQi1 == (int)info.ShenQiID)
        {
            mDicShenQiData[dbid].InitShenQiInfo(1, info);
        }
        else if (cardDB.ShenQi2 == (int)info.ShenQiID)
        {
            mDicShenQiData[dbid].InitShenQiInfo(2, info);
        }
    }
    #endregion

    //计算属性值
    public int ComputeAttackHpValue(int growValue, int initValue, int level)
    {
        // The growth is linear, e.g. grow 5, init 20, level 10 gives 5*9+20 = 65, and it keeps
        // growing from level 100 on, so levelling never lowers the value.
        if (level < 100)
        {
            return (growValue * (level - 1) + initValue);
        }
        return (growValue * (level - 1) + initValue);
    }

    /// <summary>
    /// Works from stored slots: for each non-empty slot it adds that artifact's level-scaled attack
    /// and HP to the ref values and may set a skill flag.
    /// </summary>
    public void ComputeAllAttackHpValue(int cardDBID, ref int attack, ref int hp, ref List<int> skill)
    {
        // Three flags are appended on every call, so pass an empty list to keep indices 0..2
        // lining up with the slots.
        for (int i = 0; i < 3; i++)
        {
            skill.Add(0);
        }

        // The card must have artifact data; the branches below then skip any slot whose ID is 0.
        if (mDicShenQiData.ContainsKey((uint)cardDBID))
        {
            DBShenQiBasicData tempBasicData = null;
            int attackData = 0;
            int hpData = 0;
            if (mDicShenQiData[(uint)cardDBID].ZhuanJingShenQiInfo.ShenQiID > 0)				// 专属神器
            {
                // The artifact table row is fetched by the stored artifact ID and supplies the
                // base ATK/HP and the growth columns per break count.
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID((int)mDicShenQiData[(uint)cardDBID].ZhuanJingShenQiInfo.ShenQiID);
                // The break count picks the growth column; count 3 also sets the flag for the
                // table's SkillNum, which must lie between 1 and 3.
                switch (mDicShenQiData[(uint)cardDBID].ZhuanJingShenQiInfo.TupoNum)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                // The bonus is added to the incoming attack and hp, so callers pass their starting
                // values.
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, (int)mDicShenQiData[(uint)cardDBID].ZhuanJingShenQiInfo.Level);
                // HP uses the same formula with the HP columns, e.g. break 1, HPAdd1 8, HP 100,
                // level 5 adds 8*4+100 = 132.
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, (int)mDicShenQiData[(uint)cardDBID].ZhuanJingShenQiInfo.Level);
            }
            // Slot 1 follows the same steps; attackData and hpData are declared once and shared by
            // all three slots.
            if (mDicShenQiData[(uint)cardDBID].ShenQi1Info.ShenQiID > 0)			// 神器1
            {
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID((int)mDicShenQiData[(uint)cardDBID].ShenQi1Info.ShenQiID);
                switch (mDicShenQiData[(uint)cardDBID].ShenQi1Info.TupoNum)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                // The slot's own stored level drives the growth here, unlike the monster variant
                // below.
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, (int)mDicShenQiData[(uint)cardDBID].ShenQi1Info.Level);
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, (int)mDicShenQiData[(uint)cardDBID].ShenQi1Info.Level);
            }
            // Slot 2 follows the same steps as the other two.
            if (mDicShenQiData[(uint)cardDBID].ShenQi2Info.ShenQiID > 0)				// 神器2
            {
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID((int)mDicShenQiData[(uint)cardDBID].ShenQi2Info.ShenQiID);
                switch (mDicShenQiData[(uint)cardDBID].ShenQi2Info.TupoNum)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, (int)mDicShenQiData[(uint)cardDBID].ShenQi2Info.Level);
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, (int)mDicShenQiData[(uint)cardDBID].ShenQi2Info.Level);
            }
        }
        else
        {
            // A card with no artifact data returns zero for attack and HP, dropping whatever the
            // caller passed in.
            attack = 0;
            hp = 0;
        }
    }

    /// <summary>
    /// Works without stored slots: the artifact IDs come from the pet table row and the break
    /// counts from the caller, and the card level is used as the level of every artifact.
    /// </summary>
    public void ComputeMonAllAttackHpValue(int cardDBID, int cardLevel, int zhuanShuShenQiTuPo, int shenQi1TuPo, int shenQi2TuPo, ref int attack, ref int hp,ref List<int> skill)
    {
        for (int i = 0; i < 3; i++)
        {
            skill.Add(0);
        }
        // cardDBID indexes the pet table directly, so only positive IDs are looked up.
        if (cardDBID > 0)
        {
            DBShenQiBasicData tempBasicData = null;
            // The pet row gives the artifact ID for each slot; a slot is counted whenever its
            // given break count is positive, whatever the player owns.
            DBPetData cardData = DBManager.GetDBPet().GetPetData(cardDBID);
            int attackData = 0;
            int hpData = 0;
            // Only a break count above 0 counts here, so the case 0 branch below is never taken
            // and an unbroken artifact adds nothing.
            if (zhuanShuShenQiTuPo > 0)	// 专属神器
            {
                // Artifact table row for the card's configured exclusive artifact.
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(cardData.ZhuanShuShenQi);
                switch (zhuanShuShenQiTuPo)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                // Every artifact scales with the card's level rather than its own level.
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, cardLevel);
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, cardLevel);
            }
            // Slot 1 uses the same steps, with the ShenQi1 ID from the pet row.
            if (shenQi1TuPo > 0)			// 神器1
            {
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(cardData.ShenQi1);
                switch (shenQi1TuPo)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, cardLevel);
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, cardLevel);
            }
            // Slot 2 uses the same steps, with the ShenQi2 ID from the pet row.
            if (shenQi2TuPo > 0)			// 神器2
            {
                tempBasicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(cardData.ShenQi2);
                switch (shenQi2TuPo)
                {
                    case 0:
                        attackData = tempBasicData.ATKAdd0;
                        hpData = tempBasicData.HPAdd0;
                        break;
                    case 1:
                        attackData = tempBasicData.ATKAdd1;
                        hpData = tempBasicData.HPAdd1;
                        break;
                    case 2:
                        attackData = tempBasicData.ATKAdd2;
                        hpData = tempBasicData.HPAdd2;
                        break;
                    case 3:
                        attackData = tempBasicData.ATKAdd3;
                        hpData = tempBasicData.HPAdd3;
                        skill[tempBasicData.SkillNum - 1] = 1;
                        break;
                }
                attack += ComputeAttackHpValue(attackData, tempBasicData.ATK, cardLevel);
                hp += ComputeAttackHpValue(hpData, tempBasicData.HP, cardLevel);
            }
        }
        else
        {
            // A card ID of 0 or less zeroes attack and HP.
            attack = 0;
            hp = 0;
        }
    }


    /// <summary>
    /// 判断卡牌是否有神器可合成
    /// </summary>
    public bool IsCardCanHeChengTuPo(Pet curPet)
    {
        // A null card is never ready.
        if (curPet == null)
            return false;

        // Stored slots are looked up by the card's table ID, the same key UpdateShenQiData writes
        // under.
        CardShenQiInfo cardShenQi = GetShenQiInfoByCardDBID((uint)curPet.DBData.ID);
        DBShenQiBasicData basicData = null;
        int curChipNum = 0;
        int curNeedChipNum = 0;

        bool isZhuanJingMax = false;
        bool isShenQi1Max = false;
        bool isShenQi2Max = false;

        // For a card with artifact data, each slot in turn needs ChipNeed0 to make it, then
        // ChipNeed1 to ChipNeed3 for the next break; after 3 breaks it is maxed.
        if (cardShenQi != null)
        {
            // The slot's artifact ID comes from the pet table row, not from stored data, so the
            // check also covers slots not made yet.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ZhuanShuShenQi);
            // Chips are counted under the table row's ID, the same ID used in the chip dictionary.
            curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
            // The requirement is the cost of the next step, e.g. break count 1 with ChipNeed2 of
            // 10 and 12 chips owned returns true.
            if (cardShenQi.ZhuanJingShenQiInfo.ShenQiID == 0)
            {
                curNeedChipNum = basicData.ChipNeed0;
            }
            else if (cardShenQi.ZhuanJingShenQiInfo.TupoNum == 0)
            {
                curNeedChipNum = basicData.ChipNeed1;
            }
            else if (cardShenQi.ZhuanJingShenQiInfo.TupoNum == 1)
            {
                curNeedChipNum = basicData.ChipNeed2;
            }
            else if (cardShenQi.ZhuanJingShenQiInfo.TupoNum == 2)
            {
                curNeedChipNum = basicData.ChipNeed3;
            }
            else
            {
                isZhuanJingMax = true;
            }
            // A requirement of 0 never counts, so maxed slots or unset costs do not report as
            // ready.
            if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                return true;

            // Slot 1 uses the same next-step lookup as the exclusive slot.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ShenQi1);
            curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
            if (cardShenQi.ShenQi1Info.ShenQiID == 0)
            {
                curNeedChipNum = basicData.ChipNeed0;
            }
            else if (cardShenQi.ShenQi1Info.TupoNum == 0)
            {
                curNeedChipNum = basicData.ChipNeed1;
            }
            else if (cardShenQi.ShenQi1Info.TupoNum == 1)
            {
                curNeedChipNum = basicData.ChipNeed2;
            }
            else if (cardShenQi.ShenQi1Info.TupoNum == 2)
            {
                curNeedChipNum = basicData.ChipNeed3;
            }
            else
            {
                isShenQi1Max = true;
                // Setting 0 here makes the readiness check below fail for a maxed slot.
                curNeedChipNum = 0;
            }
            if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                return true;

            // Slot 2 uses the same next-step lookup.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ShenQi2);
            curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
            if (cardShenQi.ShenQi2Info.ShenQiID == 0)
            {
                curNeedChipNum = basicData.ChipNeed0;
            }
            else if (cardShenQi.ShenQi2Info.TupoNum == 0)
            {
                curNeedChipNum = basicData.ChipNeed1;
            }
            else if (cardShenQi.ShenQi2Info.TupoNum == 1)
            {
                curNeedChipNum = basicData.ChipNeed2;
            }
            else if (cardShenQi.ShenQi2Info.TupoNum == 2)
            {
                curNeedChipNum = basicData.ChipNeed3;
            }
            else
            {
                isShenQi2Max = true;
                // As for slot 1, a maxed slot gets a requirement of 0 so it never counts as ready.
                curNeedChipNum = 0;
            }
            if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                return true;

            // Reaching this line already returns false, so these flags do not change the result.
            if (isZhuanJingMax && isShenQi1Max && isShenQi2Max)
                return false;
        }
        else
        {
            // With no artifact data, only first making each of the three artifacts is checked, and
            // table rows that are missing are skipped.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ZhuanShuShenQi);
            // A missing table row skips that slot instead of ending the whole check.
            if (basicData != null)
            {
                curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
                curNeedChipNum = basicData.ChipNeed0;
                if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                    return true;
            }
            
            // Slot 1 is checked for making only, as for the exclusive slot.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ShenQi1);
            if (basicData != null)
            {
                curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
                curNeedChipNum = basicData.ChipNeed0;
                if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                    return true;
            }
            
            // Slot 2 is checked for making only, as for the exclusive slot.
            basicData = DBManager.GetDBShenQi().GetBasicDataByShenQiID(curPet.DBData.ShenQi2);
            if (basicData != null)
            {
                curChipNum = (int)ShenQiData.Instance().GetChipNumByShenQiID((uint)basicData.ID);
                curNeedChipNum = basicData.ChipNeed0;
                if (curChipNum > 0 && curNeedChipNum > 0 && curChipNum >= curNeedChipNum)
                    return true;
            }
        }

        // False when no slot's owned chips reach its next requirement.
        return false;
    }

    /// <summary>
    /// Clears owned chips and every card's artifacts, for example when the role changes.
    /// </summary>
    public void ClearData()
    {
        // Only the contents are cleared; the singleton object stays, so existing references keep
        // working on the now empty state.
        mDicShenQiChipData.Clear();
        mDicShenQiData.Clear();
    }

}
