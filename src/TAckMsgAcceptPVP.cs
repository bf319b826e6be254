/*
 * A header, the user's own ID and the PVP user ID, then a single result byte.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckMsgAcceptPVP
{
    public TMsgNote msgNote;
    public uint unUserID; //玩家 ID
    public uint unPVPUserID;
    public byte uPvPRet;
}
