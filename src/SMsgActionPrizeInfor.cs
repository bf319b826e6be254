/*
 * A 64-bit ID and five unsigned 32-bit fields, followed by two fixed-size ANSI text buffers.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct SMsgActionPrizeInfor
{
    public ulong uActionPrizeID;			//活动奖励ID
    public uint uRewardType;			//奖励类型
    public uint uActionIconParameter;	//活动奖励icon参数
    public uint uActionIconNumber;      //活动奖励数量
    public uint uCreationTime;          //活动创建时间
    public uint uDeadline;              //活动截止时间
    /// <summary>
    /// Takes exactly 65 bytes; marshaling keeps at most 64 characters plus the terminating null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
    public string strTitle;				//活动名称
    /// <summary>
    /// Takes exactly 257 bytes, so at most 256 characters survive before the null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
    public string strDescription;        //活动描述
}
