/*
 * A header, the mail ID, the send time, a state byte and a 16-bit length field.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMailContent
{
    public TMsgNote msgNote;
    public uint mailId;
    public uint sendTime;
    public byte state;
    public ushort length;
}
