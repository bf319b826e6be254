/*
 * Holds the role's level-up reward claim state in a lazily created single instance. A per-level
 * status map is filled by SetData and ExecSuccess and read by IsGot. Separately, a boolean array
 * sized by SetContainerSize and written by SetLeveAward is what IsEnable scans. ExecSuccess and
 * ExecError pass outcomes on to UI callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleLevelUpReward  {
    private bool[] isLevelAwardGot;
    private static RoleLevelUpReward m_Instance;
    public UIDelegate.Uint16Delegate OnSuccess;
    public UIDelegate.UintDelegate OnError;
    private Dictionary<ushort, byte> _dic = new Dictionary<ushort, byte>();
    /// <summary>
    /// The constructor publishes itself as the instance, and Instance() calls it only while none
    /// exists.
    /// </summary>
    private RoleLevelUpReward()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public static RoleLevelUpReward Instance()
    {
            if (m_Instance == null) new RoleLevelUpReward();
            return m_Instance;
    }

    public bool GetLevelAwardState(int level)
    {
        if (this.isLevelAwardGot == null) return false;

        return false;
    }

    public void SetContainerSize(int size)
    {
        if (this.isLevelAwardGot == null)
        {
            // The size is fixed on the first call and later calls are ignored; a non-positive size
            // falls back to 20 slots.
            int tmp_size = size > 0 ? size : 20;
            this.isLevelAwardGot = new bool[tmp_size];
        }
    }

    public void SetLeveAward(int levelIndex,bool levelState)
    {
        if (this.isLevelAwardGot == null)return;
        // This does nothing before SetContainerSize runs, and an index outside the array length
        // throws.
        this.isLevelAwardGot[levelIndex] = levelState;
    }

    public bool IsEnable()
    {
        if (isLevelAwardGot == null) return false;

        bool ret = false;
        for(int i=0;i< isLevelAwardGot.Length;i++)
        {
            ret = isLevelAwardGot[i];
            if(ret == true)
            {
                uint level = 0;
                // A flagged slot counts only once the role has reached the level configured for
                // that index; with no config entry, level stays 0, so the slot counts.
                DBLevelUPReward.Instance().TryGetData((uint)i, ref level);
                if (GameApp.GetMainRole().Level < level)
                {
                    ret = false;
                }
            }
            if (ret) break;
        }
        return ret;
    }

    /// <summary>
    /// 返回是否发生过领取
    /// </summary>

    public bool IsGot(ushort key)
    {
        if (!_dic.ContainsKey(key)) return false;
        // Any non-zero status counts as claimed; ExecSuccess stores 1.
        return _dic[key] > 0;
    }

    public void ExecSuccess(ushort key)
    {
        _dic[key] = 1;
        if (this.OnSuccess != null)
            this.OnSuccess(key);
    }

    public void ExecError(ushort key, uint status)
    {
        if (this.OnError != null)
            this.OnError(status);
    }

    public void SetData(ushort levelID, byte status)
    {
        _dic[levelID] = status;
    }

    public void Clear()
    {
        _dic.Clear();
    }
}
