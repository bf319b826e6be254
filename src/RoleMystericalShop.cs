/*
 * Holds the mystical shop's slot list and refresh bookkeeping in one shared instance. SetDataList
 * swaps in a new slot list and fires OnRefleshedCall, UpdateData replaces one slot by ID, and the
 * lookups scan the list linearly by iSlotID. SetRefleshTime stores a relative refresh time and
 * derives an absolute next-refresh point from the server clock, while UpdateRefleshTime overwrites
 * that point directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoleMysticalShopItem
{
    public int iSlotID;
    public int iGoodID;
    public byte uiBuyState;
}

public class RoleMystericalShop
{
    private static RoleMystericalShop m_Instance;
    /// <summary>
    /// This is the relative time last set by SetRefleshTime, exposed as NextRefleshTime.
    /// </summary>
    private uint _refleshTime = 0;
    /// <summary>
    /// This is the count received by SetRefleshedTimes, exposed unchanged as LeftRefleshedTimes.
    /// </summary>
    private uint _refleshedTimes = 0;
    private uint _nextRefleshTimePoint;

    private List<RoleMysticalShopItem> _list = new List<RoleMysticalShopItem>();

    RoleMystericalShop() 
    {
        if (m_Instance != null) return ;
        m_Instance = this;
    }

    public void Clear()
    {
        // The next-refresh point is not reset here.
        this._refleshTime = 0;
        this._list.Clear();
        this._refleshedTimes = 0;
    }
    public static RoleMystericalShop Instance()
    {
        if (m_Instance == null) new RoleMystericalShop();
        return m_Instance;
    }

    public UIDelegate.UintDelegate OnRefleshTimedChanged;
    public UIDelegate.UintDelegate OnError;
    public void ExecError(uint data)
    {
        if (OnError != null) this.OnError(data);
    }

    public UIDelegate.VoidDelegate OnDataLoaded;

    public UIDelegate.VoidDelegate OnRefleshedCall;
    public UIDelegate.UintDelegate OnSuccess;
    public void ExecSuccess(uint data)
    {
        if (this.OnSuccess != null) this.OnSuccess(data);
    }

   


    /// <summary>
    /// 已经刷新的次数
    /// </summary>
    /// <param name="data"></param>
    public void SetRefleshedTimes(uint data)
    {
        this._refleshedTimes = data;
        if(OnRefleshTimedChanged!=null)this.OnRefleshTimedChanged(data);
    }
    public uint NextRefleshTime { get { return _refleshTime; } }


    /// <summary>
    /// 客户端下次刷新时间(与UTIL关联)
    /// </summary>
    public uint NextRefleshTimePoint { get { return _nextRefleshTimePoint; } }
    public uint LeftRefleshedTimes 
    {
        get { return _refleshedTimes; }
    }

    public UIDelegate.UintDelegate OnTimedChanged;

    /// <summary>
    /// 更新刷新时间点
    /// </summary>
    /// <param name="time"></param>
    public void UpdateRefleshTime(uint time)
    {
        this._nextRefleshTimePoint = time;
    }


    /// <summary>
    /// 设置刷新时间并计算下次刷新时间点
    /// </summary>
    /// <param name="time"></param>
    public void SetRefleshTime(uint time)
    {
        this._refleshTime = time;
        // For example, time 3600 with server time 1000000 stores 1003600, while OnTimedChanged
        // receives the relative 3600.
        this._nextRefleshTimePoint = time+GlobalSetting.UServerTime;
        if(OnTimedChanged!=null)this.OnTimedChanged(time);
    }

    public bool TryGetData(uint slotID,ref RoleMysticalShopItem data)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].iSlotID == slotID)
            {
                // The stored item itself is returned, so edits made through data change the shop
                // list.
                data = _list[i];
                return true;
            }
        }
        return false;
    }

    public bool TryGetGoodsID(uint slotID,ref uint goodsID)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].iSlotID == slotID)
            {
                goodsID = (uint)_list[i].iGoodID;
                return true;
            }
        }
        return false;
    }

    public void TryGetDataList(ref List<RoleMysticalShopItem> list) 
    {
       // This hands out the internal list object, not a copy; a later SetDataList empties that
       // object and switches to the new one.
       list = this._list;
    }

    public void SetDataList(List<RoleMysticalShopItem> list)
    {
        // Clearing before reassigning empties the previous list object, including any reference
        // taken from TryGetDataList; the new list is adopted by reference.
        _list.Clear();
        this._list = list;
        if (OnRefleshedCall != null) OnRefleshedCall();
    }

    public void UpdateData(RoleMysticalShopItem data)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].iSlotID == data.iSlotID)
            {
                // An ID not found in the list is ignored, and nothing is appended.
                _list[i] = data;
                return;
            }
        }
    }

    public bool IsGot(uint id) 
    {

        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].iSlotID == id)
            {
                // Only buy state 1 counts as bought; an unknown slot reads as not bought.
                if (_list[i].uiBuyState == 1)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        return false;
    }

}
