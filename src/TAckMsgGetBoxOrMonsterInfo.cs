/*
 * Box-or-monster details. The countdown is a 16-bit number of seconds, so at most 65535, about 18
 * hours.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetBoxOrMonsterInfo
{
    public TMsgNote msgNote;
    public uint unUserID;      //玩家 ID
    public ulong unBoxOrMonsterUUID;    
    public ushort unCountdown;     //剩余倒计时时间 (单位, 秒)
    public uint unFindTime;      //发现时间 
    public uint unFindUserID;    //发现者/召唤者 ID
    public byte unHelperCount;    //帮助次数
    public byte uMapID;       //场景编号
    /// <summary>
    /// szName takes 64 bytes, keeping up to 63 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szName;
}
