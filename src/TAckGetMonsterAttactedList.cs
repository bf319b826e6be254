/*
 * A header, a user ID, a 64-bit monster UUID and a byte count capped at 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckGetMonsterAttactedList
{
    public TMsgNote msgNote;
    public uint unUserID;
    public ulong unMonsterUUID;
    public byte uTotalCount;

}
