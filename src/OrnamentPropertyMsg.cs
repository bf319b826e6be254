/*
 * Ornament property: 64-bit UUID, uint DBID and byte position, 13 bytes unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OrnamentPropertyMsg
{
    public ulong UUID;
    public uint DBID;
    public byte POS;
};
