/*
 * A header, a user ID, type and success bytes, then a signed 32-bit data value.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgAddAp
{
    public TMsgNote msgNote;
    public uint uUserId;
    public byte uType;
    public byte bSuccess;
    public int nData;
}
