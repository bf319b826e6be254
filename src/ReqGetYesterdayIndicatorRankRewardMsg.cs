/*
 * Yesterday's indicator rank reward request carrying a uint rank type field.
 */
using System.Runtime.InteropServices;

//!获取前一天的排行榜奖励
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqGetYesterdayIndicatorRankRewardMsg
{
    public TMsgNote msgNote;		//消息信息
    public uint type;
};
