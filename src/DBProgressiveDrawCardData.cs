/*
 * Data classes for a progressive draw-card activity, plus a singleton store that holds one config
 * per uint type. A config bundles activity, cost and player-level fields, a reward rule whose
 * RankList holds bands with a top, a bottom and their award items, the card ids to show, and a
 * cost table keyed by uint. The manager only keeps what callers hand it: SetData stores a config
 * under its type and TryGetData hands it back through a ref argument.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named rank band and its times count.
/// </summary>
public class DBProgressiveDrawCardRankData
{
    public uint     Rank ;
    public string   Name ;
    public uint     Times ; 
}
public class DBProgressiveCostData
{
    public uint     num;
    public uint     earn;
    public string   text;
    public string   nexttext;

}
public class DBProgressiveDrawCardData
{
    public uint                         top;
    public uint                         bottom;
    public List<DBRewardRuleItemData>   AwardLlist = new List<DBRewardRuleItemData>();
}
public class DBProgressiveSpecialPackageSingleRank
{
    public uint                             scope;
    public uint                             resetTime;
    public byte                             Show;
    public List<DBProgressiveDrawCardData>  RankList = new List<DBProgressiveDrawCardData>();
}
public class DBProgressiveSpecialPackageSingleConf
{
    public uint                                             actType;
    public uint                                             costType;
    public uint                                             playerlevel;
    public uint                                             show;
    /// <summary>
    /// Not initialised, unlike the list and dictionary fields, so it is null until a caller assigns
    /// it.
    /// </summary>
    public DBProgressiveSpecialPackageSingleRank            RewardsRule;
    public DBActiBodyAttrConf                               conf = new DBActiBodyAttrConf();
    public List<uint>                                       ShowCardList = new List<uint>();
    public Dictionary<uint, DBProgressiveCostData>          Dic = new Dictionary<uint, DBProgressiveCostData>();
}

/// <summary>
/// Lazy singleton; the private constructor sets the instance only the first time.
/// </summary>
public class DBProgressiveDrawCardManager
{
    private static DBProgressiveDrawCardManager     m_Instance;
    /// <summary>
    /// Shared by every caller through the single instance.
    /// </summary>
    private Dictionary<uint, DBProgressiveSpecialPackageSingleConf> _dic = new Dictionary<uint, DBProgressiveSpecialPackageSingleConf>();

    private DBProgressiveDrawCardManager()
    {
        if (m_Instance != null)
        {
            return;
        }
        m_Instance = this;
        
    }
    public static DBProgressiveDrawCardManager Instance()
    {
        if (m_Instance == null)
        {
            // The result is discarded because the constructor stores itself in m_Instance.
            new DBProgressiveDrawCardManager();
        }
        return m_Instance;
    }
    /// <summary>
    /// Leaves data untouched when the type is absent.
    /// </summary>
    public bool TryGetData(uint type, ref DBProgressiveSpecialPackageSingleConf data)
    {
        if (_dic.ContainsKey(type))
        {
            // Hands back the stored object itself, so changes made through data alter the kept
            // config.
            data = _dic[type];
            return true;
        }
        return false;
    }
    /// <summary>
    /// Overwrites any earlier config for the same type.
    /// </summary>
    public void SetData(uint type, DBProgressiveSpecialPackageSingleConf data)
    {
        // A null config is stored as well, and TryGetData then returns true with a null result.
        _dic[type] = data;
       
    }
}
