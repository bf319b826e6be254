/*
 * Keeps the player's cumulative-consumption state per activity in one shared instance. Each
 * activity ID maps to a group that holds a consumed total and a dictionary of reward records keyed
 * by money amount. Groups are created by whichever setter first sees an activity ID.
 * SetCumulativeNum writes the total and raises OnTotalNumChanged. SetData and IncValue store or
 * bump records and raise OnChanged, with IncValue also raising OnSuccess. Reads return 0 or false
 * for unknown activities, and Clear drops every group without raising callbacks.
 */
using System.Collections.Generic;

/// <summary>
/// One activity's state. Dic is keyed by each record's Moeny value, so a second record with the
/// same Moeny replaces the first.
/// </summary>
public class RoleCumulativeConsumeGroupData
{
    public int actID;
    public uint cumulativeConsume;
    public Dictionary<uint, RoleCumulativeConsumeData> Dic = new Dictionary<uint, RoleCumulativeConsumeData>();
}

/// <summary>
/// Moeny is the key the record is filed under in its group. GotTime starts at 1 when IncValue
/// creates the record and grows by 1 on each later IncValue for the same amount.
/// </summary>
public class RoleCumulativeConsumeData
{
    public uint Moeny;
    public uint GotTime;
}

/// <summary>
/// 玩家累计消费模块
/// </summary>
public class RoleCumulativeConsume
{
    /// <summary>
    /// Assigned by the private constructor the first time an object is built.
    /// </summary>
    private static RoleCumulativeConsume m_Instance;

    /// <summary>
    /// Each callback gets a uint: OnTotalNumChanged the new total, OnChanged 0 from SetData or the
    /// money key from IncValue, OnSuccess the money key, and OnCallBack the status passed to
    /// ExecCallBack.
    /// </summary>
    public UIntDelegate OnRechargeAmountChanged, OnCallBack, OnChanged, OnSuccess, OnTotalNumChanged;

    private Dictionary<int, RoleCumulativeConsumeGroupData> _rdic = new Dictionary<int, RoleCumulativeConsumeGroupData>();

    /// <summary>
    /// Records itself as the shared instance only when none exists yet. Instance() depends on this
    /// side effect, since it discards the object it constructs.
    /// </summary>
    private RoleCumulativeConsume()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// An unknown activity also gives 0, so callers cannot tell it apart from a stored zero total.
    /// </summary>
    public uint GetCumulativeConsume(int actID)
    {
        if (!_rdic.ContainsKey(actID))
            return 0;
        return _rdic[actID].cumulativeConsume;
    }

    /// <summary>
    /// A new group starts with an empty record dictionary. An existing group keeps its records and
    /// only its total changes.
    /// </summary>
    public void SetCumulativeNum(int actID, uint num)
    {
        if (!_rdic.ContainsKey(actID))
        {
            var gd = new RoleCumulativeConsumeGroupData();
            gd.actID = actID;
            gd.cumulativeConsume = num;
            _rdic[actID] = gd;
        }
        else
        {
            _rdic[actID].cumulativeConsume = num;
        }

        // Fires on every call, even when num equals the previous total.
        if (OnTotalNumChanged != null)
            OnTotalNumChanged(num);
    }

    public void ExecCallBack(uint status)
    {
        if (OnCallBack != null)
            OnCallBack(status);
    }
    
    public void Clear()
    {
        _rdic.Clear();
    }

    /// <summary>
    /// 获取累计消费信息实例
    /// </summary>
    /// <returns>累计消费信息实例 RoleCumulativeConsume</returns>
    public static RoleCumulativeConsume Instance()
    {
        if (m_Instance == null)
            new RoleCumulativeConsume();

        return m_Instance;
    }


    /// <summary>
    /// 设置玩家充值物品数据
    /// </summary>
    /// <param name="actID">服务器开启的活动ID</param>
    /// <param name="data">玩家购买物品的结构体</param>
    public void SetData(int actID, RoleCumulativeConsumeData data)
    {
        // A group created here starts with total 0 until SetCumulativeNum sets it.
        if (!_rdic.ContainsKey(actID))
        {
            var gd = new RoleCumulativeConsumeGroupData();
            gd.actID = actID;
            gd.cumulativeConsume = 0;
            gd.Dic[data.Moeny] = data;
            _rdic[actID] = gd;
        }
        else {
            _rdic[actID].Dic[data.Moeny] = data;
        }


        if (OnChanged != null)
            OnChanged(0);
    }

    /// <summary>
    /// Example: IncValue(3, 100) twice on an empty store leaves group 3 with one record, Moeny 100
    /// and GotTime 2. OnChanged(100) and OnSuccess(100) each fire twice.
    /// </summary>
    public void IncValue(int actID, uint money)
    {
        if (!_rdic.ContainsKey(actID))
        {
            var gd = new RoleCumulativeConsumeGroupData();
            gd.actID = actID;
            gd.cumulativeConsume = 0;

            var d = new RoleCumulativeConsumeData();
            d.GotTime = 1;
            d.Moeny = money;
            gd.Dic[d.Moeny] = d;
            _rdic[actID] = gd;
        }
        else
        {
            if (!_rdic[actID].Dic.ContainsKey(money))
            {
                var d = new RoleCumulativeConsumeData();
                d.GotTime = 1;
                d.Moeny = money;
                _rdic[actID].Dic[money] = d;
            }
            else
            {
                // The record is a class instance, so d is the stored object and the increment
                // changes it in place.
                var d = _rdic[actID].Dic[money];
                d.GotTime+=1;
                _rdic[actID].Dic[money] = d;
            }
        }

        
        // OnChanged is raised before OnSuccess, so OnChanged listeners see the updated count
        // first.
        if (OnChanged != null)
            OnChanged(money);
        if (OnSuccess != null)
            OnSuccess(money);
    }

    /// <summary>
    /// 获取玩家充值对应物品数据
    /// </summary>
    /// <param name="actID">服务器开启的活动ID</param>
    /// <param name="key">消费数量  uint</param>
    /// <param name="data">物品数据的实例 RoleCumulativeConsumeData</param>
    /// <returns>是否获取成功  bool</returns>
    public bool TryGetData(int actID, uint key, ref RoleCumulativeConsumeData data)
    {
        // On false, data is left as the caller passed it.
        if (_rdic.ContainsKey(actID) && _rdic[actID].Dic.ContainsKey(key))
        {
            data = _rdic[actID].Dic[key];
            return true;
        }

        return false;
    }

    /// <summary>
    /// 无符号整型回调代理
    /// </summary>
    public delegate void UIntDelegate(uint id);
}
