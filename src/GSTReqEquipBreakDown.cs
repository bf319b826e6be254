/*
 * Equipment breakdown request: uint breakdown type, then the equipment's 64-bit UUID, unpadded.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqEquipBreakDown
{
    public TMsgNote msgNote;
    public uint m_breakDownType;//卡牌装备分解还是坐骑装备分解
    public ulong m_equipUUID;
}
