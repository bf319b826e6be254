/*
 * Pairs a VIP level with a uint count, 8 bytes unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PropsVipNumConf
{
    public uint vip;
    public uint num;						// 次数
};
