/*
 * Login reply carrying a user key, four 16-bit game fields, and the game IP and port as 32-bit
 * values.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgLoginGame
{
    public TMsgNote msgNote;
    public uint uUserId;
    public uint uUserKey;
    public ushort uGameType;
    public ushort uGameId;
    public ushort uGameChannel;
    public ushort uUnknow;
    public uint uGameIp;
    public uint uGamePort;
}
