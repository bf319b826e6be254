/*
 * Tower rank reward request carrying only header and player ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqGetTowerRankReward
{
    public TMsgNote msgNote;
    public uint unUserID;       // 玩家ID
}
