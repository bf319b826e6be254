/*
 * Matches TAckChat field for field, so both structs marshal to the same byte layout.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckChat2
{
    public TMsgNote msgNote;
    public byte channel;
    public byte subtype;
    public uint SendRoleId;
    public ushort senderRoleNameSize;
    public ushort contentSize;

    /// <summary>
    /// A 64-byte ANSI buffer that keeps at most 63 characters before the null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string senderRoleName;
}
