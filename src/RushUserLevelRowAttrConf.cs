/*
 * Four unsigned 32-bit fields, packed into 16 bytes with no padding.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct RushUserLevelRowAttrConf
{
    public uint id;
    public uint level;
    public uint time;
    public uint num;
}
