/*
 * Ornament config: ID, required rank, ornament count, gold and loot ID, 20 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OrnamentConf
{
    public uint ID;
    public uint NeedRank;
    public uint NeedOrnamentsNum;
    public uint NeedGoldNum;
    public uint LootsID;
};
