/*
 * Lobby login reply. The game server port is 16-bit here, and the name buffer is 32 bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgLoginLobby
{
    public TMsgNote msgNote;
    public uint m_userID;
    public uint m_userKey;
    public uint m_sessionID;
    public uint m_gameServerIP;
    public ushort m_gameServerPort;
    /// <summary>
    /// At most 31 characters survive marshaling into these 32 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string strLKUserName;
    public uint m_LKUserID;
}
