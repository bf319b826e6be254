/*
 * Monster index list request for one player within one point ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqMonsterIndexList
{
    public TMsgNote msgNote;
    public uint unUserID;       // 玩家ID
    public uint unPointID;      // 区域ID
}
