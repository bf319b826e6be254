/*
 * Tracks which recharge items have been bought, in a shared map from item ID to status that is
 * filled either directly or from a bitmask. SetMarkData decodes bits 1, 2, 4, 8, 16 and 32 into
 * items 1 through 6. SetDataBuyStatus fires OnErrorDelegate when an item's status becomes, or
 * changes to, a non-zero value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[Serializable]
public class RoleRecharge
{
    public delegate void UShortDelegate(ushort id);
    private uint _mark = 0;
    private static RoleRecharge m_Instance;
    private Dictionary<ushort, ushort> _dic = new Dictionary<ushort, ushort>();
    private RoleRecharge()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public static RoleRecharge Instance()
    {
        if (m_Instance == null) new RoleRecharge();
        return m_Instance;
    }

    public void Clear()
    {
        _dic.Clear();
    }

    public bool IsBought(ushort id)
    {
        if (!_dic.ContainsKey(id)) return false;

        return (_dic[id]) > 0;
    }

    public void SetDataBuyStatus(ushort id, byte status)
    {
        bool ret = false;
        if (_dic.ContainsKey(id))
        {
            // For example, stored 0 with status 1 fires; stored 1 with status 1 does not; status 0
            // never fires.
            ret = (_dic[id] != status && status > 0);
        }
        else
        {
            ret = status > 0;
        }

        _dic[id] = (ushort)status;

        if (ret && OnErrorDelegate != null)
        {
            OnErrorDelegate(id);
        }
    }

    public void SetData(ushort id, byte status)
    {
        _dic[id] = (ushort)status;
    }

    public RoleRecharge.UShortDelegate OnErrorDelegate;
    public void SetMarkData(uint data)
    {
        this._mark = data;

        // For example, mask 5 (binary 101) sets items 1 and 3 to 1 and items 2, 4, 5 and 6 to 0.
        SetDataBuyStatus(1, _IsRechargeStatus(1, data));
        SetDataBuyStatus(2, _IsRechargeStatus(2, data));
        SetDataBuyStatus(3, _IsRechargeStatus(4, data));
        SetDataBuyStatus(4, _IsRechargeStatus(8, data));
        SetDataBuyStatus(5, _IsRechargeStatus(16, data));
        SetDataBuyStatus(6, _IsRechargeStatus(32, data));
    }

    private byte _IsRechargeStatus(uint num, uint maskNO)
    {
        bool ret = _IsRecharge(num, maskNO);
        return (byte)(ret ? 1 : 0);
    }

    //判断掩码中是否包含该位
    private bool _IsRecharge(uint num, uint maskNO)
    {
        uint tmp = num & maskNO;
        // This is true only when every bit of num is set in the mask.
        return tmp == num ? true : false;
    }
}
