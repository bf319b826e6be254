/*
 * Recharge reward row: scope, reset time, show byte and count, 13 bytes unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct RechargeRewardRow
{
    public uint scope;//范围
    public uint    resetTime;//刷新时间
    public byte    Show;//是否显示
    public uint    Count;//数量
};
