/*
 * Major break request; Pack = 1 places the UUID directly after the evolution byte, with no
 * padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqMajorBreak
{
    public TMsgNote msgNote;
    public uint unUserID;	// 玩家ID
    public uint unMissionID;	// 任务ID
    public byte unEvolution;	// 进阶段数
    public ulong unMajorCardUUID;   // 武将卡UUID
}
