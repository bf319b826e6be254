/*
 * Item box config row, 144 bytes unpadded: ID, 64-character note, name and local IDs, 64-character
 * icon name and loot table ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ItemBoxRowConf
{
    public uint id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string Note;				            //道具名

    public uint NameID;
    public uint LocalID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string IconName;
    public uint LootsID;//掉落表ID
};
