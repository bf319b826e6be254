/*
 * Records per-activity recharge tiers in one shared instance: an outer map by activity ID holds a
 * group whose inner map is keyed by the tier's money amount. SetData stores a whole tier record
 * and fires OnChanged with 0. The IncValue overloads create a tier with GotTime 1 or add one to
 * GotTime on an existing tier, then fire OnChanged and OnSuccess with the money key. ExecCallBack
 * forwards a status to OnCallBack and logs it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
///  累计充值抽卡
/// </summary>
[Serializable]
public class RoleSingleRechargeGroupData
{
    public int actID;
    /// <summary>
    /// money。。。
    /// </summary>
    public Dictionary<uint, RoleSingleRechargeData> Dic = new Dictionary<uint, RoleSingleRechargeData>();
}


[Serializable]
public class RoleSingleRechargeData
{
    /// <summary>
    /// This doubles as the tier's key, since SetData files each record under its Moeny value.
    /// </summary>
    public uint Moeny;
    public uint TotalBuyTimes;
    public uint GotTime;
}


public class RoleSingleRecharge
{
    public delegate void UIntDelegate(uint id);


    private static RoleSingleRecharge m_Instance;
    /// <summary>
    /// Keyed by activity ID, with groups created on demand by SetData or IncValue.
    /// </summary>
    private Dictionary<int, RoleSingleRechargeGroupData> _rDic = new Dictionary<int, RoleSingleRechargeGroupData>();
    private RoleSingleRecharge()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public void ExecCallBack(uint status)
    {
        // This logs on every call, and logs again only when a handler is attached.
        Debug.Log("ExecCallBack:"+status);
        if (this.OnCallBack != null) {
            Debug.Log("OnCallBack:"+status);
            this.OnCallBack(status);
        }
    }

    public void Clear()
    {
        _rDic.Clear();
    }

    public static RoleSingleRecharge Instance()
    {
        if (m_Instance == null) new RoleSingleRecharge();
        return m_Instance;
    }

    public void SetData(int actID, RoleSingleRechargeData data)
    {
        if (!_rDic.ContainsKey(actID))
        {
            RoleSingleRechargeGroupData groupData = new RoleSingleRechargeGroupData();
            groupData.actID = actID;
            // The record is stored by reference, so later GotTime increments by IncValue change
            // the caller's object.
            groupData.Dic[data.Moeny] =data;
            _rDic[actID] = groupData;
        }
        else
        {
            _rDic[actID].Dic[data.Moeny] = data;
        }
        if (OnChanged != null) this.OnChanged(0);
    }

    public void IncValue(int actID, uint money, uint gottime, uint times)
    {
        if (!_rDic.ContainsKey(actID))
        {
            RoleSingleRechargeGroupData groupData = new RoleSingleRechargeGroupData();
            groupData.actID = actID;

            RoleSingleRechargeData rdata = new RoleSingleRechargeData();
            // A new tier starts with GotTime 1 and TotalBuyTimes taken from times; the gottime
            // argument is not read.
            rdata.GotTime = 1;
            rdata.Moeny = money;
            rdata.TotalBuyTimes = times;
            groupData.Dic[money] = rdata;
            _rDic[actID] = groupData;
        }
        else if (!_rDic[actID].Dic.ContainsKey(money))
        {
             RoleSingleRechargeData rdata = new RoleSingleRechargeData();
             rdata.GotTime = 1;
             rdata.Moeny = money;
             rdata.TotalBuyTimes = times;
             _rDic[actID].Dic[money] = rdata;
        }
        else
        {
            // An existing tier only gains one GotTime, so 2 becomes 3, and TotalBuyTimes stays as
            // it was.
            _rDic[actID].Dic[money].GotTime++;
        }

        if (OnChanged != null) OnChanged(money);
        if (OnSuccess != null) OnSuccess(money);
    }


    /// <summary>
    /// This matches the four-argument overload, except that a new tier's TotalBuyTimes is 1.
    /// </summary>
    public void IncValue(int actID, uint money)
    {
        if (!_rDic.ContainsKey(actID))
        {
            RoleSingleRechargeGroupData groupData = new RoleSingleRechargeGroupData();
            groupData.actID = actID;

            RoleSingleRechargeData rdata = new RoleSingleRechargeData();
            rdata.GotTime = 1;
            rdata.Moeny = money;
            rdata.TotalBuyTimes = 1;
            groupData.Dic[money] = rdata;
            _rDic[actID] = groupData;
        }
        else if (!_rDic[actID].Dic.ContainsKey(money))
        {
            RoleSingleRechargeData rdata = new RoleSingleRechargeData();
            rdata.GotTime = 1;
            rdata.Moeny = money;
            rdata.TotalBuyTimes = 1;
            _rDic[actID].Dic[money] = rdata;
        }
        else
        {
            _rDic[actID].Dic[money].GotTime++;
        }

        if (OnChanged != null) OnChanged(money);
        if (OnSuccess != null) OnSuccess(money);
    }

    public bool TryGetData(int actID,uint key,ref RoleSingleRechargeData data)
    {
        // This succeeds only when both the activity and the money tier exist, and data receives
        // the stored object, not a copy.
        if (_rDic.ContainsKey(actID) && _rDic[actID].Dic.ContainsKey(key))
        {
            data = _rDic[actID].Dic[key];
            return true ;
        }
        return false;
    }

    public RoleSingleRecharge.UIntDelegate OnRechargeAmountChanged;

    public RoleSingleRecharge.UIntDelegate OnCallBack;
    /// <summary>
    /// 更新
    /// </summary>
    public RoleSingleRecharge.UIntDelegate OnChanged;
    /// <summary>
    /// 领取成功了
    /// </summary>
    public RoleSingleRecharge.UIntDelegate OnSuccess;
}
