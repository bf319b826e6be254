/*
 * Holds per-card degree configuration: ten base HP and ten base ATK values indexed by level, ten
 * bonus slots that each pair an unlock level with a bonus type and value, and ten suit IDs.
 * GetTotalAttack and GetTotalBlood combine these. They take the base value for a level from
 * GetAttack or GetBlood, then walk slots 1 to 10 through GetDeg and add each bonus of the matching
 * type whose unlock level has been reached. The smaller classes below carry ornament configs and
 * degree costs. They also describe suits of up to six ornaments with per-position open levels, and
 * the ornaments a player holds on a card, which CardOrnamentItem searches by DBID and position.
 */
using UnityEngine;

/// <summary>
/// Fields are plain public values with no validation. Each numbered group is read only through a
/// switch in one of the methods below, so adding a slot means adding both a field and a case.
/// </summary>
public class CardDegreeLevelData 
{
    
	public uint CardID;

    /// <summary>
    /// HPAdd1 to HPAdd10 are the base HP values that GetBlood returns for levels 1 to 10.
    /// </summary>
    public uint HPAdd1;
    public uint HPAdd2;
    public uint HPAdd3;
    public uint HPAdd4;
    public uint HPAdd5;

    public uint HPAdd6;
    public uint HPAdd7;
    public uint HPAdd8;
    public uint HPAdd9;
    public uint HPAdd10;

    /// <summary>
    /// ATKAdd1 to ATKAdd10 are the base ATK values that GetAttack returns for levels 1 to 10.
    /// </summary>
    public uint ATKAdd1;
    public uint ATKAdd2;
    public uint ATKAdd3;
    public uint ATKAdd4;
    public uint ATKAdd5;

    public uint ATKAdd6;
    public uint ATKAdd7;
    public uint ATKAdd8;
    public uint ATKAdd9;
    public uint ATKAdd10;


    /// <summary>
    /// Each numbered triple is one bonus slot. DegLvN is the lowest level at which the slot counts,
    /// DegTypeN is compared against ECardDegType values to select HP or ATK, and DegValueN is the
    /// amount added to the total.
    /// </summary>
    public uint DegLv1;
    public uint DegType1;
    public uint DegValue1;

    public uint DegLv2;
    public uint DegType2;
    public uint DegValue2;

    public uint DegLv3;
    public uint DegType3;
    public uint DegValue3;

    public uint DegLv4;
    public uint DegType4;
    public uint DegValue4;

    public uint DegLv5;
    public uint DegType5;
    public uint DegValue5;

    public uint DegLv6;
    public uint DegType6;
    public uint DegValue6;

    public uint DegLv7;
    public uint DegType7;
    public uint DegValue7;

    public uint DegLv8;
    public uint DegType8;
    public uint DegValue8;

    public uint DegLv9;
    public uint DegType9;
    public uint DegValue9;

    public uint DegLv10;
    public uint DegType10;
    public uint DegValue10;

    /// <summary>
    /// Suit IDs are numbered from 0, unlike the other groups, and GetSuit takes 0 to 9 to match.
    /// </summary>
    public uint SuitID0;
    public uint SuitID1;
    public uint SuitID2;
    public uint SuitID3;
    public uint SuitID4;

    public uint SuitID5;
    public uint SuitID6;
    public uint SuitID7;
    public uint SuitID8;
    public uint SuitID9;

    /// <summary>
    /// Packs one slot into a three-element array ordered level, type, value, which is the layout
    /// GetTotalAttack and GetTotalBlood index into. An index outside 1 to 10 falls to default and
    /// returns the freshly allocated array, so all three entries are 0. A new array is built on
    /// every call, so editing it leaves the fields unchanged.
    /// </summary>
    public uint[] GetDeg(int index)
    {
        uint[] degData = new uint[3];
        switch (index)
        {
            case 1:
                degData[0] = DegLv1;
                degData[1] = DegType1;
                degData[2] = DegValue1;
                break;
            case 2:
                degData[0] = DegLv2;
                degData[1] = DegType2;
                degData[2] = DegValue2;
                break;
            case 3:
                degData[0] = DegLv3;
                degData[1] = DegType3;
                degData[2] = DegValue3;
                break;
            case 4:
                degData[0] = DegLv4;
                degData[1] = DegType4;
                degData[2] = DegValue4;
                break;
            case 5:
                degData[0] = DegLv5;
                degData[1] = DegType5;
                degData[2] = DegValue5;
                break;
            case 6:
                degData[0] = DegLv6;
                degData[1] = DegType6;
                degData[2] = DegValue6;
                break;
            case 7:
                degData[0] = DegLv7;
                degData[1] = DegType7;
                degData[2] = DegValue7;
                break;
            case 8:
                degData[0] = DegLv8;
                degData[1] = DegType8;
                degData[2] = DegValue8;
                break;
            case 9:
                degData[0] = DegLv9;
                degData[1] = DegType9;
                degData[2] = DegValue9;
                break;
            case 10:
                degData[0] = DegLv10;
                degData[1] = DegType10;
                degData[2] = DegValue10;
                break;
            default:
                break;
        }

        return degData;
    }

    public uint[] GetDegData(int level)
    {

        uint[] datas = new uint[3];

        return datas;
    }

    /// <summary>
    /// Base ATK for the level plus every ATK bonus from slots 1-10 whose unlock level is at or below
    /// the level.
    /// </summary>
    public uint GetTotalAttack(int level)
    {
        // Example: level 5, ATKAdd5 = 100, slot 2 = {3, ATK, 20} and slot 4 = {7, ATK, 50}. Slot 2
        // counts because 5 >= 3, slot 4 does not because 5 < 7, so the result is 120. A level
        // outside 1 to 10 starts from a base of 0 but still collects every bonus whose unlock
        // level it reaches.
        uint attack = GetAttack(level);
        // The bound 11 covers slots 1 to 10, the same range GetDeg's cases accept.
        for (int i = 1; i < 11; i++)
        {
            uint[] data = GetDeg(i);

            if (level >= data[0] && data[1] == (uint)ECardDegType.ATK)
            {
                attack = attack + data[2];
            }
        }

        return attack;
    }

    /// <summary>
    /// Same rule as GetTotalAttack but for HP, again over slots 1-10.
    /// </summary>
    public uint GetTotalBlood(int level)
    {
        // Traces exactly like GetTotalAttack, using the HPAdd fields and ECardDegType.HP. Each
        // slot has a single type, so it feeds at most one of the two totals.
        uint blood = GetBlood(level);
        for (int i = 1; i < 11; i++)
        {
            uint[] data = GetDeg(i);

            if (level >= data[0] && data[1] == (uint)ECardDegType.HP)
            {
                blood = blood + data[2];
            }
        }

        return blood;
    }


    /// <summary>
    /// Maps levels 1 to 10 onto ATKAdd1 to ATKAdd10. Zero, negative or larger levels reach default
    /// and give 0.
    /// </summary>
    public uint GetAttack(int level)
    {
        uint value = 0;
        switch (level)
        {
            case 1:
                value = ATKAdd1;
                break;
            case 2:
                value = ATKAdd2;
                break;
            case 3:
                value = ATKAdd3;
                break;
            case 4:
                value = ATKAdd4;
                break;
            case 5:
                value = ATKAdd5;
                break;
            case 6:
                value = ATKAdd6;
                break;
            case 7:
                value = ATKAdd7;
                break;
            case 8:
                value = ATKAdd8;
                break;
            case 9:
                value = ATKAdd9;
                break;
            case 10:
                value = ATKAdd10;
                break;
            default:
                value = 0;
                break;

        }
        return value; 
    }

    /// <summary>
    /// Same level mapping as GetAttack, over the HPAdd fields.
    /// </summary>
    public uint GetBlood(int level)
    {
        uint value = 0;
        switch (level)
        {
            case 1:
                value = HPAdd1;
                break;
            case 2:
                value = HPAdd2;
                break;
            case 3:
                value = HPAdd3;
                break;
            case 4:
                value = HPAdd4;
                break;
            case 5:
                value = HPAdd5;
                break;
            case 6:
                value = HPAdd6;
                break;
            case 7:
                value = HPAdd7;
                break;
            case 8:
                value = HPAdd8;
                break;
            case 9:
                value = HPAdd9;
                break;
            case 10:
                value = HPAdd10;
                break;
            default:
                value = 0;
                break;
        }
        return value; 
        
    }
    /// <summary>
    /// Index 0 is valid here, so GetSuit(0) returns SuitID0. Index 10 and anything outside 0 to 9
    /// return 0.
    /// </summary>
    public uint GetSuit(int level)
    {
        uint value = 0;
        switch (level)
        {
            case 0:
                value = SuitID0;
                break;
            case 1:
                value = SuitID1;
                break;
            case 2:
                value = SuitID2;
                break;
            case 3:
                value = SuitID3;
                break;
            case 4:
                value = SuitID4;
                break;
            case 5:
                value = SuitID5;
                break;
            case 6:
                value = SuitID6;
                break;
            case 7:
                value = SuitID7;
                break;
            case 8:
                value = SuitID8;
                break;
            case 9:
                value = SuitID9;
                break;
            default:
                value = 0;
                break;
        }
        return value;
    }
}


/// <summary>
/// Config record that OrnamentProperty.DBData hands back for an owned ornament.
/// </summary>
public class OrnamentData
{
    public uint ID;


    public uint Rank;
    public uint LocalID;
    public uint HPAdd;
    public uint ATKAdd;

    public string IconName;
    public string RimName;

  
}



public class DegreeCostData
{
    public uint Rank;
    public uint Level;
    public uint Money;


    public uint CardLevel;
}

/// <summary>
/// 饰品集合
/// </summary>
public class OrnamentSuitData
{
    public uint ID;

    public uint OrnID1;
    public uint OrnID2;
    public uint OrnID3;
    public uint OrnID4;
    public uint OrnID5;
    public uint OrnID6;

    public uint OpenLevel1;
    public uint OpenLevel2;
    public uint OpenLevel3;
    public uint OpenLevel4;
    public uint OpenLevel5;
    public uint OpenLevel6;


    /// <summary>
    /// Positions run from 1 to 6, and 0 or anything above 6 returns 0. The parameter is uint, so a
    /// negative position cannot be passed without a cast.
    /// </summary>
    public uint GetOrnamentID(uint pos)
    {
        uint id = 0;
        switch (pos)
        {
            case 1:
                id = OrnID1;
                break;
            case 2:
                id = OrnID2;
                break;
            case 3:
                id = OrnID3;
                break;
            case 4:
                id = OrnID4;
                break;
            case 5:
                id = OrnID5;
                break;
            case 6:
                id = OrnID6;
                break;
            default:
                break;
        }
        return id;
    }

    /// <summary>
    /// Uses the same position numbering as GetOrnamentID, so one pos value reads both the ornament
    /// ID and its open level for a suit slot.
    /// </summary>
    public uint GetOpenLevel(uint pos)
    {
        uint level = 0;
        switch (pos)
        {
            case 1:
                level = OpenLevel1;
                break;
            case 2:
                level = OpenLevel2;
                break;
            case 3:
                level = OpenLevel3;
                break;
            case 4:
                level = OpenLevel4;
                break;
            case 5:
                level = OpenLevel5;
                break;
            case 6:
                level = OpenLevel6;
                break;
            default:
                break;
        }
        return level;
    
    }
}

/// <summary>
/// 玩家拥有饰品的数据
/// </summary>
public class OrnamentProperty
{
    public ulong UUID;
    public uint DBID;
    public byte POS;

    /// <summary>
    /// Resolves the config by DBID through the CardDegreeData singleton on every call; nothing is
    /// cached on this object.
    /// </summary>
    public OrnamentData DBData()
    {
        return CardDegreeData.Instance().GetOrnamentData(DBID);
    }
}

/// <summary>
/// 卡牌饰品
/// </summary>
public class CardOrnamentProperty
{
    public uint cardDBID;
    public uint CardDegree;
}

public class CardOrnamentItem
{
    public uint cardDBID;
    /// <summary>
    /// The list is created with the object, so GetOrnamentProperty on a fresh item returns null
    /// rather than throwing.
    /// </summary>
    public System.Collections.Generic.List<OrnamentProperty> cardItems = new System.Collections.Generic.List<OrnamentProperty>();

    /// <summary>
    /// Linear scan that returns the first entry whose DBID and position both match; a matching DBID
    /// at a different position is passed over. The byte POS is widened to int for the compare, so a
    /// pos outside 0 to 255 never matches.
    /// </summary>
    public OrnamentProperty GetOrnamentProperty(uint id, int pos)
    {
        foreach (OrnamentProperty pro in cardItems)
        {
            if (pro.DBID == id && pro.POS == pos)
            {
                return pro;
            }
        }

        return null;
    }
}
