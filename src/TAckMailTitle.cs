/*
 * A mail title reply that ends in a fixed 61-byte ANSI title.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMailTitle
{
    public TMsgNote msgNote;
    public uint mailId;
    public byte state;
    public ushort type;
    public uint sendTime;
    /// <summary>
    /// Marshaling keeps at most 60 characters plus the null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
    public string title;
}
