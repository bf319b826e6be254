/*
 * Login sign reward request: a uint type and a uint day, eight bytes after the header.
 */
using System.Runtime.InteropServices;

//!领取登录签到奖励
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqPickLoginSignRewardMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint type;//0：其他，1：补签了前面一天
    public uint day;//要领月度第几天的，从第一天开始。如在二月5日签到，则刚开始只能领二月4日的
};
