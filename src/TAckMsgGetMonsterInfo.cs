using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Order must match the server exactly; bytes sit between uints with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetMonsterInfo
{
    public TMsgNote msgNote;
    public uint unUserID;      //玩家 ID
    public byte unMonsterType;    //怪物类型
    public uint unCardDBID;       //英雄 DBID
    public uint unCardLevel;      //英雄等级
    public uint unFindTime;       //发现时间
    public uint unFindUserID;     //发现者 ID
    public uint unCurrentHP;      //怪物当前血量
    public uint unCountdown;      //剩余倒计时时间 (单位, 秒)
    public ulong unMonsterUUID;    //怪物的UUID
    /// <summary>
    /// 0 means not attacked yet, 1 means attacked.
    /// </summary>
    public byte uISATK;          //当前玩家是否打过此怪物 0 未打 1 已打
    public uint unDeadTime;       //此怪物死亡的时间
    public uint unRewardTime;     //奖励的倒计时时间
    public byte uMapID;          //场景编号
    /// <summary>
    /// Name buffer is 64 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szFindUserName; //发现者的玩家名字
    /// <summary>
    /// unMaxHP follows the name buffer; moving it shifts every offset.
    /// </summary>
    public uint unMaxHP;          //怪物的最大血量
}
