/*
 * Notification holding the message header plus a uint count of ShenQi chips.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyAllShenQiChipInfoMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint	Count;							// 神器碎片个数
};
