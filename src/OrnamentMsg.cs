/*
 * Ornament record: ID, rank, local ID, ATK and HP additions, then 32-character icon and rim names,
 * totalling 84 bytes unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OrnamentMsg
{
    public uint ID;//ID与Rank是对应的
    public uint Rank;
    public uint LocalID;
    public uint ATKAdd;//进化獠牙
    public uint HPAdd;//进化头盔
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string IconName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string RimName;
};
