/*
 * Equipment level-up request identifying the item by its 64-bit UUID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqEquipLevelUp
{
    public TMsgNote msgNote;
    public ulong m_equipUUID;
}
