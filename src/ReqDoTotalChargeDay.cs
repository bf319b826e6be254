/*
 * Total charge day reward request carrying the uint day number to claim.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct ReqDoTotalChargeDay
{
    public TMsgNote msgNote;
    public uint day;//领取第几天的
}
