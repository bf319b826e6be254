/*
 * Keeps a per-type count map for limited packages in a lazily created single instance and passes
 * server outcomes on to UI delegates. SetData and Clear both change the map and then fire
 * OnChanged. ExecCallBack and ExecSuccessCallBack only forward the type and leave stored state
 * alone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[Serializable]
public class RoleLimitPackageConfManager
{
    public delegate void UIntDelegate(uint id);


    private static RoleLimitPackageConfManager m_Instance;
    private Dictionary<uint, uint> _dic = new Dictionary<uint, uint>();
    private RoleLimitPackageConfManager()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public void Clear()
    {
        _dic.Clear();
        if (this.OnChanged != null)
        {
            this.OnChanged(0);
        }
    }

    public void SetData(uint type, uint num)
    {
        _dic[type] = num;
        if (this.OnChanged != null)
        {
            // OnChanged receives the new count, not the type; Clear reports 0.
            this.OnChanged(num);
        }
    }

    public void ExecCallBack(uint type)
    {
        if (this.OnCallBack != null) this.OnCallBack(type);
    }

    public void ExecSuccessCallBack(uint type)
    {
        if (this.OnSuccess != null) this.OnSuccess(type);
    }

    public uint GetNum(uint id)
    {
        // Unknown ids read as 0.
        if (_dic.ContainsKey(id)) return _dic[id];
        return 0;
    }

    public static RoleLimitPackageConfManager Instance()
    {
        if (m_Instance == null) new RoleLimitPackageConfManager();
        return m_Instance;
    }

    public RoleLimitPackageConfManager.UIntDelegate OnCallBack;
    public RoleLimitPackageConfManager.UIntDelegate OnChanged;
    public RoleLimitPackageConfManager.UIntDelegate OnSuccess;
}
