/*
 * Plain data holders for guild features: donation tiers, boss definitions, demon shop and damage
 * reward entries, guild shop items and boss rank award brackets. They carry no logic. Each reward
 * is stored as a type plus up to three parameters, alongside a DBRewardRuleItemData slot or list
 * for a resolved form that these classes do not fill.
 */
using System.Collections.Generic;
/// <summary>
/// One donation option: what it costs in Gold or Diamond and what it adds to GuildCoin, GuildDKP
/// and GuildEXP.
/// </summary>
public class GuildDonatesData
{
    public int ID;
    public int Gold;
    public int Diamond;
    public int GuildCoin;
    public int GuildDKP;
    public int GuildEXP;
}
/// <summary>
/// Boss row with four race and four team values, level-based ATKAdd and HPAdd, and four drop IDs,
/// all stored as raw integers.
/// </summary>
public class GuildBossData
{
    public int ID;
    public int NameLocal;
    public int Icon;
    public int GuildLevel;
    public int GuildCoin;
    public int GuildDKP;
    public int GuildEXP;

    public int Race1;
    public int Race2;
    public int Race3;
    public int Race4;

    public int Team1;
    public int Team2;
    public int Team3;
    public int Team4;

    public int Level;

    public int ATKAdd;
    public int HPAdd;

    public int DropID1;
    public int DropID2;
    public int DropID3;
    public int DropID4;
}

public class GuildDemonShopData
{
    public int ID;
    public int DemonID;
    public int type;
    public int param1;
    public int param2;
    public int param3;
    public int GuildCoin;
    public int Rare;

    /// <summary>
    /// Starts null; nothing in these classes sets it.
    /// </summary>
    public DBRewardRuleItemData rewardData;
}

public class GuildDemonRewardData
{
    public int ID;
    public int Damage;
    public int GuildLevel;
    public int Rewardtype;
    public int Rewardparam1;
    public int Rewardparam2;
    public int Rewardparam3;

    public DBRewardRuleItemData rewardData;
}
public class GuildShopItemData
{
    public int ID;
    public int GuildLevel;
    public int type;
    public int param1;
    public int param2;
    public int param3;
    public int GuildCoin;
    public int Rare;

    /// <summary>
    /// Starts null, like rewardData in the demon shop and reward rows.
    /// </summary>
    public DBRewardRuleItemData itemData;
}


public class GuildBossRankAwardData
{
    public int ID;
    //rank pos
    public int Rank1;
    public int Rank2;
    //reward 
    public int Award1type;
    public int Award1param1;
    public int Award1param2;
    public int Award1param3;

    public int Award2type;
    public int Award2param1;
    public int Award2param2;
    public int Award2param3;

    public int Award3type;
    public int Award3param1;
    public int Award3param2;
    public int Award3param3;

    /// <summary>
    /// Starts empty so callers can add to it without a null check; the three award slots above are
    /// not copied into it here.
    /// </summary>
    public List<DBRewardRuleItemData> RewardsList = new List<DBRewardRuleItemData>();
}
