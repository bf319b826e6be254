/*
 * A header, a user ID, a message type byte and a 64-bit box-or-monster UUID.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgJoinHelperList
{
    public TMsgNote msgNote;
    public uint unUserID;
    public byte uMsgType;
    public ulong unBoxOrMonsterUUID;
}
