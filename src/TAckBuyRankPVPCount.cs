/*
 * Holds only the TMsgNote header; this reply carries no other fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckBuyRankPVPCount
{
    public TMsgNote msgNote;
}
