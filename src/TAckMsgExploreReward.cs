/*
 * A message type byte precedes the user ID and the 64-bit box-or-monster UUID.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgExploreReward
{
    public TMsgNote msgNote;
    public byte uMsgType;
    public uint unUserID;
    public ulong unBoxOrMonsterUUID;
}
