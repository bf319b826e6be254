/*
 * Keeps seven-day login status per day number in one shared map. SetData and ExecSuccess write a
 * day's status and notify listeners, with ExecSuccess firing OnSuccess before OnChanged. IsEnable
 * reports whether any stored day is claimable, and GetAllStatus reports whether exactly seven
 * stored days have status 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleSevenDayLogin
{
    public UIDelegate.ByteDelegate OnChanged;
    public UIDelegate.ByteDelegate OnSuccess;
    public UIDelegate.UintDelegate OnError;
    private static RoleSevenDayLogin m_Instance;
    private Dictionary<byte, byte> _dic = new Dictionary<byte, byte>();
    private RoleSevenDayLogin()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public static RoleSevenDayLogin Instance()
    {
        if (m_Instance == null) new RoleSevenDayLogin();
        return m_Instance;
    }

    public void Clear()
    {
        _dic.Clear();
    }

    /// <summary>
	/// 是否可领取状态
	/// </summary>
    public bool IsEnable()
    {
        // Only stored keys are iterated, so days never set are not considered.
        foreach (var item in _dic.Keys)
        {
            if (_IsEnable(item))
                return true;
        }

        return false;
    }
    /// <summary>
    /// day是登陆第几天 返还结果是是否可领取
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    private bool _IsEnable(byte day)
    {
        if (_dic.ContainsKey(day))
        {
            // A day is claimable only when its status equals SevenDayLoginEnum.OPEN.
            return _dic[day] == (byte)SevenDayLoginEnum.OPEN;
        }
        return false;
    }
    public byte GetStatus(byte day)
    {
        if (_dic.ContainsKey(day))
        {
            return _dic[day];
        }
        // Days never set read as status 0.
        return 0; 
    }

    public bool GetAllStatus()
    {
        int tag = 0;
        foreach (var item in _dic.Values)
        {
            // This counts status 1 across all stored days, so eight days at status 1 give 8 and
            // the result is false.
            if (item == 1) tag++;
        }
        if (tag == 7) return true;
        else return false;
    }

    public void ExecError(uint status)
    {
        if (this.OnError != null)
            this.OnError(status);
    }

    public void ExecSuccess( byte key,byte value)
    {
        // The status is stored before notifying, so handlers see the new value.
        _dic[key] = value;
        if (this.OnSuccess != null)
            this.OnSuccess(key);

        if (this.OnChanged != null)
            this.OnChanged(key);
    }


    public void SetData( byte key, byte value)
    {
        _dic[key] = value;
        if (this.OnChanged != null)
            this.OnChanged(key);
    }

}
