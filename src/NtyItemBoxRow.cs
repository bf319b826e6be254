/*
 * Item box row of 8 bytes: box ID followed by its uint count.
 */
using System.Runtime.InteropServices;

//!服务器发送道具箱信息NtyItemBoxRow
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyItemBoxRow
{
    public uint m_boxID;//道具ID
    public uint m_count;//道具数量
};
