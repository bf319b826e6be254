/*
 * Relive request for one player, sending header and user ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqRelive
{
    public TMsgNote msgNote;                
    public uint unUserID;						// 玩家ID
}
