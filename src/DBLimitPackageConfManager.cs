/*
 * Lazily created singleton over a list of limited package configurations that callers supply
 * through SetDataList. Lookups scan that list by id, and the VIP checks compare each package's
 * settings against the main role's current VIP level.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBLimitBodyAttrConf
{
    public byte vip = 0;
    public byte weekvip = 0;
    public byte monthvip = 0;
    public byte playerlevel = 0;
    public byte show = 0;
    public byte lowWeekVIP = 0;

}
public class DBActiBodyAttrConf
{
    public byte vip = 0;
    public byte weekvip = 0;
    public byte monthvip = 0;
    public byte playerlevel = 0;
    public byte show = 0;

}
public class DBLimitPackageBodyConf
{
    public uint id;
    public string Name;
    public uint originalCost;
    public uint discountCost;
    public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
    public DBLimitBodyAttrConf conf = new DBLimitBodyAttrConf();
    public Dictionary<uint, uint> VIPENum = new Dictionary<uint, uint>();
    public uint limitNum = 0;
    public uint resetTime = 0;
    
}

public class DBLimitPackageConfManager
{
    private static DBLimitPackageConfManager m_Instance;
    private List<DBLimitPackageBodyConf> _list = new List<DBLimitPackageBodyConf>();

    private DBLimitPackageConfManager()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    /// <summary>
    /// Returns the name of the first package with this id, or an empty string when none matches.
    /// </summary>
    public string GetItemName(uint id)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].id == id)
            {
                return _list[i].Name;
            }
        }
        return string.Empty;
    }

    public bool IsEnable()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            // Packages whose vip requirement is 0 never count, so the result is true only when
            // some package sets a nonzero VIP level that the role has reached.
            if (_list[i].conf.vip > 0 && _IsEnableVIP(_list[i])) return true;
        }
        return false;
    }
    private bool _IsEnableVIP(DBLimitPackageBodyConf data)
    {
        return GameApp.GetMainRole().VIPLevel >= data.conf.vip;
    }
    private bool _TryGet(uint id, ref DBLimitPackageBodyConf data)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].id == id)
            {
                data = _list[i];
                return true;
            }
        }
        return false;
    }

    public uint GetAllowNum(DBLimitPackageBodyConf data)
    {
        uint vip = GameApp.GetMainRole().VIPLevel;
        // Exact key match only: with VIPENum {3:2, 5:4}, a role at VIP 4 gets 0 rather than the
        // VIP 3 allowance.
        if (data.VIPENum.ContainsKey(vip))
        {
            return data.VIPENum[vip];
        }
        return 0;
    }

    public static DBLimitPackageConfManager Instance()
    {
        if (m_Instance == null)
        {
            new DBLimitPackageConfManager();
        }
        return m_Instance;
    }
    public void TryGetList(ref List<DBLimitPackageBodyConf> list)
    {
        // Hands out the manager's own list object, so any change the caller makes to it changes
        // the stored configuration.
        list = _list;
    }
    public void SetDataList(List<DBLimitPackageBodyConf> list)
    {
        // Keeps the caller's list object itself rather than a copy.
        _list = list;
    }
}
