/*
 * A header and user ID, then a single-byte total count, so at most 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckGetBattleLessionRecordList
{
    public TMsgNote msgNote;
    public uint unUserID;
    public byte uTotalCount;
}
