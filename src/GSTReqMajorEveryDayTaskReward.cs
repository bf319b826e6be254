/*
 * Daily task reward request: user ID, mission ID and mission type, each a uint.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqMajorEveryDayTaskReward
{
    public TMsgNote msgNote;
    public uint unUserID;	// 玩家ID
    public uint unMissionID;	// 任务ID
    public uint unMissionType;  //任务类型
}
