/*
 * A header and user ID, then a byte total count of at most 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetMonsterRecordList
{
    public TMsgNote msgNote;
    public uint unUserID;
    public byte uTotalCount;
}
