/*
 * Fixed-size arrays for the login acknowledgment: 9 magic card chip values, then four 12-entry
 * arrays of location cards, card box IDs and their UUIDs.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GS_TAckMsgLoginGame_Array
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
    public uint[] MagicCardChip;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public uint[] LocationCard;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public ulong[] LocationCardUUID;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public uint[] CardBox;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public ulong[] CardBoxUUID;
};
