/*
 * Mission state query for one player: header plus user ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqMajorMissionState
{
    public TMsgNote msgNote;					//消息信息
    public uint unUserID;						// 玩家ID
}
