/*
 * A header, a user ID and a 32-bit total count, wider than the byte counts in similar list
 * replies.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckMsgGetAllBoxCountdown
{
    public TMsgNote msgNote;
    public uint unUserID;      //玩家 ID
    public uint unTotalCount;
}
