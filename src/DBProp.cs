/*
 * Keeps, for each activity ID, the list of prop-store box configurations that another part of the
 * program supplies, behind a lazily created singleton. SetDataList replaces an activity's list,
 * and before doing so carries each box's ActConfigVersion forward by id from the list it replaces.
 * TryGetList and the private lookups read the same _dic map. GetAllowNum finds a box's allowed
 * count for the main role's current VIP level.
 */
using System.Collections.Generic;
//道具商店配置群
public class  DBDBPropStoreGroupConf
{
    public int                          actID;
    /// <summary>
    /// Starts empty; SetDataList replaces it with a new list rather than adding to this one.
    /// </summary>
    public List<DBDBPropStoreConf>      list = new List<DBDBPropStoreConf>();
}
//单个道具接收数据
public class DBActiPropsInfo
{
    public uint             boxID;
    public uint             buyCount;
}
//宝箱价格配置
public class DBPropsBoxCostConf
{
    public uint             num;
    public uint             cost;
}
//vip对应数量
public class DBPropsVipNumConf
{
    public uint             vip;
    public uint             num;
}
//单个宝箱配置状态
public class  DBDBPropStoreConf
{
    public uint                             id;
    public string                           Name;

    public byte                             costType;

    public  uint                            ActConfigVersion;//活动配置表的版本号，activitySystem.xml配表的版本号

    public DBActiBodyAttrConf               conf = new DBActiBodyAttrConf();

    public Dictionary<uint, DBPropsBoxCostConf>      boxCostMap = new Dictionary<uint, DBPropsBoxCostConf>();

    public Dictionary<uint, DBPropsVipNumConf>      vipNumMap = new Dictionary<uint, DBPropsVipNumConf>();


    public DBRewardRuleItemData             Award = new DBRewardRuleItemData();
}

public class DBPropStore
{
    /// <summary>
    /// Set only by the constructor, which Instance() calls the first time it finds this null.
    /// </summary>
    private static DBPropStore m_Instance;
    private Dictionary<int, DBDBPropStoreGroupConf>  _dic=new Dictionary<int, DBDBPropStoreGroupConf>() ;
    private DBPropStore()
    {
        // A second construction leaves the existing instance in place; the constructor is private,
        // so only Instance() can run it.
        if (m_Instance != null)
        {
            return;
        }
        m_Instance = this;
    }
    private bool _IsEnable(DBDBPropStoreGroupConf data)
    {
        // True when any box has a positive vip requirement that the main role meets; boxes with
        // vip 0 never make this true.
        for(int i=0;i< data.list.Count;i++)
        {
            if(data.list[i].conf.vip > 0 
                && _IsEnableVIP(data.list[i]) )
            {
                //在VIP开启的时间内
                return true;
            }
        }
        return false;
    }
    private bool _IsEnableVIP(DBDBPropStoreConf data)
    {
        return GameApp.GetMainRole().VIPLevel >= data.conf.vip;
    }
    private bool _TryGet(int actID, uint id, ref DBDBPropStoreConf data)
    {
        // Placeholder list that TryGetList replaces with the stored list on a hit.
        List<DBDBPropStoreConf> list = new List<DBDBPropStoreConf>();
        if (TryGetList(actID, ref list))
        {
            return _TryGet(id, list, ref data);
        }
        return false;
    }
    private bool _TryGet(uint id, List<DBDBPropStoreConf> list, ref DBDBPropStoreConf data)
    {
        for (int i = 0; i < list.Count;i++ )
        {
            // Linear search; the first box with a matching id is returned.
            if (list[i].id == id)
            {
                data = list[i];
                return true;
            }
        }
        return false;
    }
    
    //通过VIP获取点击次数
    public uint GetAllowNum(DBDBPropStoreConf data)
    {
        uint VIP = GameApp.GetMainRole().VIPLevel;
        // There is no fallback to a lower tier. With entries for VIP 1 and 3, a role at VIP 2 gets
        // 0.
        if (data.vipNumMap.ContainsKey(VIP))
        {
            return data.vipNumMap[VIP].num;
        }
        return 0;
    }
    public static DBPropStore Instance()
    {
        if (m_Instance == null)
        {
            new DBPropStore();
        }
        return m_Instance;
    }
    private bool _TryGetList(int actID, ref DBDBPropStoreGroupConf data)
    {
        if (_dic.ContainsKey(actID))
        {
            data = _dic[actID];
            return true;
        }
        return false;
    }
    public bool TryGetList(int actID, ref List<DBDBPropStoreConf> list)
    {
        if (_dic.ContainsKey(actID))
        {
            // Hands back the stored list itself, so changes the caller makes are seen by later
            // lookups.
            list = _dic[actID].list;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each item keeps the version stored for the same id under this activity, and new ids take the
    /// current activity config version. An empty list is stored first so new activities have an
    /// entry, then replaced by rList.
    /// </summary>
    public void SetDataList(int actID, List<DBDBPropStoreConf> list)
    {
        List<DBDBPropStoreConf> rList = new List<DBDBPropStoreConf>();
        if (!_dic.ContainsKey(actID))
        {
            DBDBPropStoreGroupConf g = new DBDBPropStoreGroupConf();
            g.actID = actID;
            g.list = new List<DBDBPropStoreConf>();
            _dic[actID] = g;
        }

        for (int i = 0; i < list.Count; i++)
        {
            DBDBPropStoreConf conf = list[i];
            // Versions are looked up in the activity's old list, because _dic[actID].list is
            // replaced only after this loop. The conf object is a reference type, so the version
            // is also written into the caller's list item.
            _TrySetConfigVersion(actID, ref conf);
            rList.Add(conf);
        }
        _dic[actID].list = rList;
    }
    private void _TrySetConfigVersion(int actID, ref DBDBPropStoreConf confData)
    {
        if (!_dic.ContainsKey(actID))
        {
            confData.ActConfigVersion = DBActivitiesBaseData.Instance().ActConfigVersion;
            return;
        }
        DBDBPropStoreConf oldconf = new DBDBPropStoreConf();
        // Stored id 5 with version 2 while the current global version is 3: an incoming id 5 keeps
        // 2, and a new id 6 gets 3.
        if (_TryGet(actID, confData.id, ref oldconf))
        {
            confData.ActConfigVersion = oldconf.ActConfigVersion;
        }
        else
        {
            confData.ActConfigVersion = DBActivitiesBaseData.Instance().ActConfigVersion;
        }
    }
}
