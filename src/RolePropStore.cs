/*
 * Counts prop-store purchases per activity and box type in one shared instance, using an outer map
 * by activity ID whose entries hold an inner map from type to count. ExecSuccessCallBack
 * increments the count and then fires OnSuccess, while SetData overwrites a count directly. Both
 * paths fire OnChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[Serializable]
public class RoleCliActiPropsInfo
{
    public uint BoxID;
    public uint BuyCount;
}

[Serializable]
public class RolePropStoreBoughtData
{
    public int actID;
    public Dictionary<uint, uint> dic = new Dictionary<uint, uint>();

}


public class RolePropStore
{
    public delegate void UIntDelegate(uint id);


    private static RolePropStore m_Instance;
    private Dictionary<int, RolePropStoreBoughtData> _rdic = new Dictionary<int, RolePropStoreBoughtData>();
    private RolePropStore()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public void Clear()
    {
        _rdic.Clear();
    }

    public void IncNum(int actID, uint type)
    {
        // OnChanged is passed this 1 on every call, not the resulting count.
        uint num = 1;
        if (!_rdic.ContainsKey(actID))
        {
            RolePropStoreBoughtData data = new RolePropStoreBoughtData();
            data.actID = actID;
            // The first purchase of a type starts at 1 and later ones increment, so a count of 2
            // becomes 3.
            data.dic[type] = 1;

            _rdic[actID] = data;
        }
        else if (!_rdic[actID].dic.ContainsKey(type))
        {
            _rdic[actID].dic[type] = 1;
        }
        else
        {
            _rdic[actID].dic[type]++;
        }

        if (this.OnChanged != null)
            this.OnChanged(num);

    }

    public void SetData(int actID, uint type, uint num)
    {
        if (!_rdic.ContainsKey(actID))
        {
            RolePropStoreBoughtData data = new RolePropStoreBoughtData();
            data.actID = actID;
            data.dic[type] = num;

            _rdic[actID] = data;
        }
        else
        {
            // This overwrites the count for the type, creating the inner entry if it is missing.
            _rdic[actID].dic[type] = num;
        }

        if (this.OnChanged != null)
            this.OnChanged(num);
    }

    public void ExecCallBack(int actID, uint type)
    {
        // actID is not used here; only the type is forwarded.
        if (this.OnCallBack != null) this.OnCallBack(type);
    }

    public void ExecSuccessCallBack(int actID, uint type)
    {

        IncNum(actID, type);
        if (this.OnSuccess != null) this.OnSuccess(type);
    }

    public uint GetNum(int actID, uint id)
    {
        // A missing activity and a missing type both read as 0.
        if (!_rdic.ContainsKey(actID)) return 0;
        if (_rdic[actID].dic.ContainsKey(id))
            return _rdic[actID].dic[id];
        return 0;
    }

    public static RolePropStore Instance()
    {
        if (m_Instance == null) new RolePropStore();
        return m_Instance;
    }

    public RolePropStore.UIntDelegate OnCallBack;
    public RolePropStore.UIntDelegate OnChanged;
    public RolePropStore.UIntDelegate OnSuccess;
}
