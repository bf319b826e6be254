/*
 * A header, a user ID and a card count stored in one byte, so at most 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgConfigCardPos
{
    public TMsgNote msgNote;
    public uint unUserID;
    public byte uCardNum;
}
