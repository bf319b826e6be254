/*
 * A TMsgNote header followed by one 32-bit user ID.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgBasicCardsInfo
{
    public TMsgNote msgNote;
    public uint uUserId;
}
