/*
 * Indicator rank list request carrying a uint rank type after the header.
 */
using System.Runtime.InteropServices;

//!排行榜请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqGetUserIndicatorRankMsg
{
    public TMsgNote msgNote;		//消息信息
    public uint type;
};
