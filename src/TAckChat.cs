/*
 * Channel and subtype bytes, a sender ID and two 16-bit size fields, then a fixed name buffer.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckChat
{
    public TMsgNote msgNote;
    public byte channel;
    public byte subtype;
    public uint SendRoleId;
    public ushort senderRoleNameSize;
    public ushort contentSize;

    /// <summary>
    /// Fixed at 64 bytes; at most 63 characters survive marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string senderRoleName;
}
