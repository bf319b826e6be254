/*
 * Prestige item purchase request: item ID and purchase count, both uint.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct ReqBuyPrestigeItem
{
    public TMsgNote msgNote;
    public uint uId;
    public uint uCount;

}
