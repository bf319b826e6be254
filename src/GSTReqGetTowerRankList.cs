/*
 * Tower rank list request: header, user ID and a one-byte message type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqGetTowerRankList
{
    public TMsgNote msgNote;
    public uint unUserID;               // 玩家ID
    public byte uMsgType;
}
