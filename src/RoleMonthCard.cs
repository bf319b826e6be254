/*
 * Tracks month-card reward statuses in one shared instance, keyed by a flat byte built as
 * rewardType + (cardType-1)*3, which gives keys 1 to 9. The bulk SetData loads all nine statuses
 * from RoleMonthCardData and fires OnChanged. The two-argument SetData marks one reward as status
 * 2 and fires OnSuccess. IsEnable treats only status 1 as claimable, and the per-card check ORs
 * that test over the card's keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 月卡 不同种类标志 
/// [1]是普通月卡 从1开始 
/// [2]是贵族月卡 从4开始 
/// [3]是至尊月卡 从7开始
/// 
/// </summary>
[System.Serializable]
public class RoleMonthCardData
{
    /// <summary>
    /// Each field feeds one map key: everyday goes to 1/4/7, now to 2/5/8 and someday to 3/6/9, for
    /// cards 1/2/3.
    /// </summary>
    public byte everydayStatus1 = 0;
    public byte nowStatus1 = 0;
    public byte somedayStatus1 = 0;
    public byte everydayStatus2 = 0;
    public byte nowStatus2 = 0;
    public byte somedayStatus2 = 0;
    public byte everydayStatus3 = 0;
    public byte nowStatus3 = 0;
    public byte somedayStatus3 = 0;
}



public class RoleMonthCard
{
    public delegate void UIntDelegate(uint id);
    public delegate void UByteDelegate(byte cardKey,byte rewardType);
    public delegate void ByteUintDelegate(byte cardKey, uint rewardType);

    private static RoleMonthCard m_Instance;
    private RoleMonthCard()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    private RoleMonthCardData _data;

    private Dictionary<byte, byte> _dic = new Dictionary<byte, byte>();

    public RoleMonthCard.UIntDelegate OnCallBack;

    public void ExecCallBack(uint status)
    {
        if (this.OnCallBack != null) this.OnCallBack(status);
    }


    public void Clear()
    {
        _dic.Clear();
    }

    public static RoleMonthCard Instance()
    {
        if (m_Instance == null) new RoleMonthCard();
        return m_Instance;
    }

    public byte GetStatus(byte type)
    {
        if (_dic.ContainsKey(type)) return _dic[type];
        return 0;
    }
   
    public RoleMonthCard.UIntDelegate OnChanged;

    public RoleMonthCard.UByteDelegate OnSuccess;

    public RoleMonthCard.ByteUintDelegate OnTimeCheck;
    public void SetData(byte cardType, byte rewardType)
    {
        // For example, card 2 with reward 3 gives 3 + 1*3 = 6; storing 2 marks the reward as
        // taken, which IsEnable then reports as not claimable.
        byte key = (byte)(rewardType + (cardType-1)  * 3);
        _dic[key] = 2;
        if (OnSuccess != null) OnSuccess(cardType,rewardType);
    }

    public void ExecOnTimeCheck(byte cardType, uint status)
    {
        if (this.OnTimeCheck != null) this.OnTimeCheck(cardType, status);
    }


    public bool IsCardRewardEnable(byte cardType,byte rewardType)
    {
        byte key = (byte)(rewardType + (cardType-1 )* 3);

        return IsEnable(key);
    }

    public bool IsCardRewardEnable(byte cardType )
    {
        // Card 2 checks keys 4, 5 and 6, while cards 1 and 3 check only their everyday and now
        // keys; any other card type returns false.
        if (cardType == 2)
        {
            if (IsEnable(4)) return true;
            if (IsEnable(5)) return true;
            if (IsEnable(6)) return true;
        }
        else if(cardType == 1)
        {
            if (IsEnable(1)) return true;
            if (IsEnable(2)) return true;
        }
        else if (cardType == 3)
        {
            if (IsEnable(7)) return true;
            if (IsEnable(8)) return true;
        }

        return false;
    }

    public bool IsEnable(byte type)
    {
        if (_dic.ContainsKey(type))
        {
            // Absent keys and any status other than 1 are not claimable.
            return _dic[type]==1;
        }
        return false;
    }

    public void SetData(RoleMonthCardData data)
    {
        _dic[1] = data.everydayStatus1;
        _dic[4] = data.everydayStatus2;
        _dic[7] = data.everydayStatus3;

        _dic[2] = data.nowStatus1;
        _dic[5] = data.nowStatus2;
        _dic[8] = data.nowStatus3;

        _dic[3] = data.somedayStatus1;
        _dic[6] = data.somedayStatus2;
        _dic[9] = data.somedayStatus3;

        if (OnChanged != null) OnChanged(1);
    }
}
