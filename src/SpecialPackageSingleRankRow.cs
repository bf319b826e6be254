/*
 * Three unsigned 32-bit fields (top, bottom and count), 12 bytes in all.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct SpecialPackageSingleRankRow
{
    public uint top;
    public uint bottom;
    public uint count;
}
