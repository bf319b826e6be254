/*
 * PVE result reply; iExpScale is the only signed field, and Mcount closes the record.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgPve
{
    public TMsgNote msgNote;
    public uint unUserID;              // 角色ID
    public uint unID;                  // 任务ID
    public uint Condition;             // 完成条件类型
    public uint type;   // PVE结果类型
    /// <summary>
    /// Signed, so a negative scale is representable.
    /// </summary>
    public int iExpScale; // 经验倍数
    public uint Mcount;
}
