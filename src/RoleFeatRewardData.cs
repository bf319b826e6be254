/*
 * Tracks which feat rewards have been obtained, as a set of ids held in a dictionary whose keys
 * and values are the same id, together with one feat reward value. Incoming calls load the full
 * list, add single obtained ids or report errors. Each raises the matching delegate so listeners
 * can refresh, and one lazily created shared instance holds the state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class RoleFeatRewardData
{
    public delegate void UINTDelegate(uint id);
    public delegate void UShortDelegate(UInt16 id);
    public delegate void VoidDelegate();
    public delegate void oneKeyGet();
    public UShortDelegate OnItemObtain;
    public UShortDelegate OnErrorDelegate;
    public UINTDelegate OnFeatRewardChanged;
    public VoidDelegate OnInited;
    public oneKeyGet onKeyGetEvent;


    static RoleFeatRewardData m_Instance = null;

    private RoleFeatRewardData()
    {
        if (m_Instance != null)
        {
            return;
        }
        
        m_Instance = this;
    }

    public static RoleFeatRewardData Instance()
    {
        if (m_Instance == null)
        {
            new RoleFeatRewardData();
        }
        return m_Instance;
    }
    //功勋领取
    uint _uFeatReward = 0;
    /// <summary>
    /// Stores the value and passes it on to OnFeatRewardChanged.
    /// </summary>
    public void SetFeatReward(uint value)
    {
        _uFeatReward = value;

        if (OnFeatRewardChanged != null)
        {
            OnFeatRewardChanged(value);
        }
    }
    public uint GetFeatReward()
    {
        return _uFeatReward;
    }
    private Dictionary<UInt16, UInt16> _dic = new Dictionary<UInt16, UInt16>();
    bool _hasenableReward = false;
    /// <summary>
    /// Resets the obtained set and the reward value without notifying anyone.
    /// </summary>
    public void ClearALL()
    {
        _dic.Clear();
        _uFeatReward = 0;
    }

    /// <summary>
    /// Rebuilds the set from scratch, so ids missing from list are dropped. OnInited fires before
    /// OnFeatRewardChanged, which receives the stored reward value unchanged.
    /// </summary>
    public void OnInitList(List<UInt16> list)
    {
        _dic.Clear();
        for (int iter = 0; iter < list.Count; ++iter)
        {
            _SetChipCardNum(list[iter]);
        }

        if (OnInited != null)
        {
            OnInited();
        }
        if (OnFeatRewardChanged != null)
        {
            OnFeatRewardChanged(_uFeatReward);
        }
    }

    public void OnError(UInt16 data)
    {
        if (OnErrorDelegate != null)
        {
            OnErrorDelegate(data);
        }
    }

    /// <summary>
    /// A repeated id leaves the set as it is but still raises both delegates.
    /// </summary>
    public void OnObtain(UInt16 data)
    {
        if (!_dic.ContainsKey(data))
        {
            _dic[data] = data;
        }
        if (OnItemObtain != null)
        {
            OnItemObtain(data);
        }
        if (OnFeatRewardChanged != null)
        {
            OnFeatRewardChanged(_uFeatReward);
        }
    }
    public void OnKeyGotBack()
    {
        if (onKeyGetEvent != null)
            onKeyGetEvent();
    }
    public bool IsExists(ushort Id)
    {
        if (_dic.ContainsKey(Id))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Writing the id as both key and value makes a repeated id a harmless overwrite.
    /// </summary>
    public void _SetChipCardNum(UInt16 data)
    {
        _dic[data] = data;
    }

    public bool HasEnable()
    {
        return _hasenableReward;
    }
}
