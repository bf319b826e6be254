/*
 * Packs into 13 bytes, since Pack = 1 puts no padding after the single byte Show.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct SpecialPackageSingleRank
{
    public uint Scope;
    public uint Resettime;
    public byte Show;
    public uint Count;
}
