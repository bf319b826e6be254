/*
 * Notification holding the message header plus a uint count of card ShenQi entries.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyAllCardShenQiInfoMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint	Count;							// 卡牌神器个数
};
