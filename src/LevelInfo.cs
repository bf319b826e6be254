/*
 * Level record pairing a uint level ID with its star count, 8 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LevelInfo
{
    public uint uID;                        // 副本ID
    public uint uStarNum;					// 星星数量
};
