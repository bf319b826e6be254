/*
 * A TMsgNote header followed by a single 32-bit user ID.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckLoginGameGS
{
    public TMsgNote msgNote;
    public uint m_userID;
}
