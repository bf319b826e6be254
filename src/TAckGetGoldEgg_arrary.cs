/*
 * Two fixed three-element arrays marshaled inline, 3 bytes then 12 bytes, for 15 bytes in all.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckGetGoldEgg_arrary
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] byPos;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] uTotalEggs;
}
