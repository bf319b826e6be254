/*
 * After the TMsgNote header come the user ID, the total fame and the illustration count.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckAllIllustrations
{
    public TMsgNote msgNote;
    public uint uUserId;
    public uint uTotalFame;
    public uint uIllustrationNum;
}
